/*
 * Shows the information feed of one competition: a filterable list of message titles, plus the
 * selected message's content panel with its related pictures. Update loads the competition into a
 * static field and resets the five category filters. RemplirListView rebuilds the rows from those
 * filters, and selecting a row asks the message's type-specific class to build its content, which
 * calls back into SetImages. The filter panel toggles through the button's Tag, closing it refills
 * the list only when a checkbox changed while it was open, and the stop field suppresses refills
 * during resets.
 */
using Assets.Prefabs.Competitions.Informations;
using UnityEngine;
using UnityEngine.UI;

using LibMETIER.IHM;
using LibMETIER.Messagerie;

using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Design;
using LibSVC.Geographie;

using LibLOCA;
using LibTRANSVERSE.Helper;

using System;
using System.IO;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// Row model for the list. It holds a message's title, date, id, type and a flag image path;
/// RemplirListView sets author and text to empty strings and Info3 to 0.
/// </summary>
public class ListeMessageLigue
{
	private String _auteurMessage;
	private string _titreMessage;
	private String _texteMessage;
	private DateTime _dateMessage;
	private int _id;
	private int _type;
    private int _info3;

    public string imgPays
    {
        get
        {
            return _srcPays;
        }
        set
        {
            _srcPays = value;
        }
    }

	private string _srcPays;

    public ListeMessageLigue(String aAuteur, string aTitre, string aTexte, DateTime aDate, int aId, int aType, int pays_id,int info3)
	{
		try
		{
			_id = aId;
			_auteurMessage = aAuteur;
			_titreMessage = aTitre;
			_texteMessage = aTexte;
			_dateMessage = aDate;
			_type = aType;

			// A country id of 0 selects Globe.png under the application's images/pays folder
			// instead of a country flag link.
			if (pays_id != 0)
			{
				_srcPays = Pays_SVC.GetDrapeauLink(pays_id);
            }
			else
			{
				_srcPays = System.IO.Path.Combine(LibTRANSVERSE.Helper.Utils.RechercherLePathDeLApplication(), "images", "pays", "Globe.png");
            }

            _info3 = info3;
        }
		catch
		{
		}
	}

	public String Auteur
	{
		get
		{
			return _auteurMessage;
		}

		set
		{
			_auteurMessage = value;
		}
	}

	public string Titre
	{
		get
		{
			return _titreMessage;
		}

		set
		{
			_titreMessage = value;
		}
	}



	public String Texte
	{
		get
		{
			return _texteMessage;
		}

		set
		{
			_texteMessage = value;
		}
	}

	public DateTime Date
	{
		get
		{
			return _dateMessage;
		}

		set
		{
			_dateMessage = value;
		}
	}

	public int Id
	{
		get
		{
			return _id;
		}

		set
		{
			_id = value;
		}
	}

	public int Type
	{
		get
		{
			return _type;
		}

		set
		{
			_type = value;
		}
	}

    public int Info3
    {
        get
        {
            return _info3;
        }

        set
        {
            _info3 = value;
        }
    }
}

public class InformationsCompetitionController : MonoBehaviour, IPageBPM, LibMETIER.IHM.IPageCompetition
{
    public Datagrid auteur_sujet;
    public ExtendedTextController label_le;
    public ExtendedTextController textblock_sujet;
    public GameObject ContentMessage;
    public ScrollRect ScrollRectMessage;

    public ExtendedButton ButtonFilters;
    public GameObject PanelFilters;
    public ExtendedTextController TitleFilters;
    public ExtendedButton ButtonValidateFilters;

    public List<ListeMessageLigue> _Data { get; set; }

    public GameObject grid2;

    public TextController TextError;

	public SeparatorController Separator;
    public Assets.Scripts.UIElements.ExtendedGrid gridContent;

    public ExtendedCheckbox checkBox_rumeurs;
    public ExtendedCheckbox checkBox_signatures;
    public ExtendedCheckbox checkBox_calendrier;
    public ExtendedCheckbox checkBox_blessures;
    public ExtendedCheckbox checkBox_recompenses;

    public int Nb_filtre = 0;
    /// <summary>
    /// While this is 1, RemplirListView returns without doing anything.
    /// </summary>
    public int stop = 0;
    /// <summary>
    /// Set when any filter checkbox changes and cleared when the filter panel opens. It is read on
    /// close to decide whether to rebuild the list.
    /// </summary>
    private bool _shouldWeRefreshOnFiltersClosed = false;

    /// <summary>
    /// Static, so every instance of this controller shares the competition last loaded by Update.
    /// GetIdCompetition and RemplirListView both read it.
    /// </summary>
    private static LibMETIER.Competitions.Competition _competition;

	/// <summary>
	/// Per-frame Unity callback, left empty. The overload taking a competition id does the page
	/// setup.
	/// </summary>
	void Update()
    { 
		
	}

	/// <summary>
	/// Prepares the page for competition idl and, when refresh is true, fills the list. Callers
	/// passing false must call Remplir before any rows appear.
	/// </summary>
	public void Update(int idl, bool refresh = true)
	{
        try
		{
			ModifierLaTailleEnFonctionDeLaResolution(Screen.width, Screen.height);

            checkBox_rumeurs.Text = Localisation.GetStringFromResources("INFO_LIGUE_RUMEUR");
            checkBox_signatures.Text = Localisation.GetStringFromResources("SOUS_MENU_TRANSFERT");
            checkBox_calendrier.Text = Localisation.GetStringFromResources("INFO_LIGUE_CALENDRIER3");
            checkBox_blessures.Text = Localisation.GetStringFromResources("INFO_LIGUE_BLESSURE");
            checkBox_recompenses.Text = Localisation.GetStringFromResources("RECOMPENSES_RECOMPENSES");

            // stop is raised while all five boxes are forced back to checked, so any refill
            // triggered by those changes is skipped. At most one fill happens at the end.
            stop = 1;
            checkBox_rumeurs.IsChecked = true;
            checkBox_signatures.IsChecked = true;
            checkBox_calendrier.IsChecked = true;
            checkBox_blessures.IsChecked = true;
            checkBox_recompenses.IsChecked = true;
            stop = 0;

            label_le.Text = string.Empty;
            textblock_sujet.Text = string.Empty;
            PanelFilters.gameObject.SetActive(false);

            ButtonValidateFilters.SetText(Localisation.GetStringFromResources("VALIDER"), true);
            TitleFilters.SetText(Localisation.GetStringFromResources("LISTE_FILTRE"), true, true);

            auteur_sujet.gameController = GameController.This;
            auteur_sujet.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
            auteur_sujet.ClearColumns();
            auteur_sujet.AddColumn("columnTitle", "Title", null, false, Assets.Scripts.UIElements.SizeTypes.Star);

            // Zero offsets make the message viewport fill its parent; the same reset is repeated
            // after each selection.
            RectTransform rect = ScrollRectMessage.viewport.transform as RectTransform;
            rect.offsetMin = new Vector2(0, 0);
            rect.offsetMax = new Vector2(0, 0);

            // This must run before Remplir, because RemplirListView reads _competition.Id.
            _competition = Competitions_SVC.RechercherCompetitionParId(idl);

            if (refresh == true)
                Remplir();
        }
        catch (Exception ex)
		{
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

	public void Remplir()
	{
        RemplirListView();
    }

	/// <summary>
	/// Rows are rebuilt before the saved datagrid state is restored, because RemplirListView clears
	/// every row and would otherwise discard what was restored.
	/// </summary>
	public void RemplirBack(StateUserControl state)
	{
		try
		{
			Remplir();
			auteur_sujet.RestoreStateDatagrid((StateDatagridUC)state);
		}
		catch (Exception ex)
		{
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// Captures the datagrid state so that RemplirBack can reapply it after the list is refilled.
    /// </summary>
    public StateUserControl GetState()
	{
		StateDatagridUC StateReturned;

		StateReturned = new StateDatagridUC(auteur_sujet.SaveDatagridsState());

		return StateReturned;

	}

	public int GetIdCompetition()
	{
		// Returns the id of the competition last loaded by Update into the shared static field.
		return _competition.Id;
	}

	public bool CanStillBeDisplayed()
	{
		return true;
	}

	/// <summary>
	/// Only direct children of this object are checked for a GridInfoController. Below a width of
	/// 1300, the filter textbox has its text cleared before it is hidden.
	/// </summary>
	public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
	{
		foreach (Transform c in this.transform)
		{
			GridInfoController g = c.GetComponent<GridInfoController>();
			if (g != null)
			{
				g.SetSizeLogo();
			}
		}
        gridContent.SetDirty();
        if (width < 1300)
        {
            auteur_sujet.TextboxFilter.SetText(string.Empty, string.Empty);
            auteur_sujet.TextboxFilter.gameObject.SetActive(false);
        }
        else
        {
            auteur_sujet.TextboxFilter.gameObject.SetActive(true);
        }
    }
    public void RemplirListView()
	{
		// Skipped entirely while stop is 1, including the visibility switches, the empty-feed
		// check and the badge refresh.
		if (stop == 0)
		{
			try
			{
                Separator.gameObject.SetActive(true);
				object messageSel = (auteur_sujet.SelectedRow != null ? auteur_sujet.SelectedRow.AssociatedObject : null);
				auteur_sujet.ClearRows();

				// Every information of the page's competition is loaded and filtered below, so
				// unchecking all five boxes gives an empty list.
				List<HeritageInformationChampionnat> Messages = InformationsChampionnats_SVC.RechercherToutesLesInformations(_competition.Id);
				_Data = new List<ListeMessageLigue>();
				for (int i = 0; i < Messages.Count; i++)
				{
					// A message passes if it implements at least one category interface whose box
					// is checked; a message implementing none of the five is never listed.
					// Example: with only the calendar box checked, type 10 (IMessageCalendrier)
					// passes, while types 1 and 12 (IMessageTransfert) are dropped.
					if ((Messages[i] is IMessageCalendrier && checkBox_calendrier.IsChecked)
					|| (Messages[i] is IMessageRumeur && checkBox_rumeurs.IsChecked)
					|| (Messages[i] is IMessageInfirmerie && checkBox_blessures.IsChecked)
					|| (Messages[i] is IMessageTransfert && checkBox_signatures.IsChecked)
					|| (Messages[i] is IMessageRecompenseJoueur && checkBox_recompenses.IsChecked))
					{
						string titremessage = Messages[i].Sujet;

						// The flag comes from the country of the message's own league (LigueId),
						// looked up for each row, not from the page's competition.
						ListeMessageLigue ligne = new ListeMessageLigue(string.Empty, titremessage, string.Empty,
																	Messages[i].Date, Messages[i].Id, Messages[i].TypeInformation,
																	Competitions_SVC.RechercherCompetitionParId(Messages[i].LigueId).ChampionnatPays, 0);

						RowData rd = auteur_sujet.AddRow(ligne);
						rd.AddCellText(ligne.Titre);

						_Data.Add(ligne);
					}
				}
				
                // With at least one row, the content area is shown and the first row is selected;
                // with none, the header, content, separator and picture grid are all hidden.
                if (auteur_sujet.Rows.Count > 0)
                {
                    
                    ContentMessage.gameObject.SetActive(true);
                    label_le.gameObject.SetActive(true);
					textblock_sujet.gameObject.SetActive(true);
                    Separator.gameObject.SetActive(true);
                    grid2.gameObject.SetActive(true);
                    auteur_sujet.SelectRow(0, true);
                }
                else
				{
                    label_le.gameObject.SetActive(false);
                    textblock_sujet.gameObject.SetActive(false);
                    ContentMessage.gameObject.SetActive(false);
                    Separator.gameObject.SetActive(false);
                    grid2.gameObject.SetActive(false);
                }

                // Runs after the rows are built, because it chooses between the grid and the
                // empty-feed text from _Data.
                VerifierLeNombreDeDonnees();
                RefreshNotifications();
            }
			catch (Exception ex)
			{
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }

	private void VerifierLeNombreDeDonnees()
	{
        if (_Data == null || _Data.Count == 0)
        {
            auteur_sujet.gameObject.SetActive(false);
            TextError.gameObject.SetActive(true);
            TextError.SetText(Localisation.GetStringFromResources("MESSAGERIE_VIDE"));
        }
        else
        {
            auteur_sujet.gameObject.SetActive(true);
            TextError.gameObject.SetActive(false);
        }
    }

    public void checkBox1_CheckedChanged(bool newValue)
    {
        // Only records that a filter changed; the list is rebuilt when the filter panel closes.
        _shouldWeRefreshOnFiltersClosed = true;
    }

    /// <summary>
    /// The selection is read from the datagrid, not from the index and selectedObject arguments.
    /// idmess stays 0 when no row is selected.
    /// </summary>
    public void infoligue_sujet_ItemSelectionChanged(int index, object selectedObject)
	{
        if (auteur_sujet.SelectedIndex >= 0 && auteur_sujet.Rows.Count > 0)
        {
            int idmess = 0;
            try
            {
                Separator.gameObject.SetActive(true);
                ListeMessageLigue _prettyPrint = null;
                if (auteur_sujet.SelectedRow != null)
                {
                    _prettyPrint = (ListeMessageLigue)auteur_sujet.SelectedRow.AssociatedObject;
                    idmess = _prettyPrint.Id;
                }

                // Pooled objects are released first, then the remaining children are destroyed, so
                // the previous message's content is removed from ContentMessage.
                GameController.This.Prefabs.FindAndDestroyPooledObjects(ContentMessage.gameObject);
                foreach (Transform child in ContentMessage.transform)
                {
                    GameObject.Destroy(child.gameObject);
                }


                LibMETIER.Competitions.InformationChampionnat mess = InformationsChampionnat_SVC.RechercherInformationCompetitionParId(idmess);
                if (mess != null)
				{
					// The picture grid is cleared before the content is built, because
					// GetContenuInformation sets the new pictures through SetImages. Clearing
					// afterwards would remove them.
					SetImages(null, null);
					// The returned object's GetContenuInformation override, such as those of types
					// 1, 10 and 12, builds the panel below.
					HeritageInformationChampionnat inf = InformationsChampionnats_SVC.GetInformationFromType(mess);

					String titre = string.Empty;
					if (inf.LigueId > 0)
					{
                        titre = Competitions_SVC.RechercherCompetitionParId(inf.LigueId).NomCompetition + Localisation.GetColon();
                    }

					List<AffichageDesHyperlinks> MyProperties = new List<AffichageDesHyperlinks>();
					//Identifier les balises <champ de la ligue>
					AffichageDesHyperlinks.AjouterUneCompetition("#c1", _competition, ref MyProperties);
					// The header links #c1 to the page competition, followed by a colon and the
					// selected row's title.
					textblock_sujet.GetXamlHyperlink("#c1" + Localisation.GetColon() + _prettyPrint.Titre, MyProperties);

					label_le.Text = inf.Date.ToString("d", Localisation.CurrentCulture);

					GameObject go = inf.GetContenuInformation(this);
					go.transform.SetParent(ContentMessage.transform);

					RectTransform rect = ScrollRectMessage.viewport.transform as RectTransform;
					rect.offsetMin = new Vector2(0, 0);
					rect.offsetMax = new Vector2(0, 0);

					// The new panel becomes the ScrollRect's content, so scrolling moves it inside
					// the viewport.
					ScrollRectMessage.content = go.transform as RectTransform;
					ScrollRectMessage.gameObject.SetActive(true);

					RectTransform rectGo = go.transform as RectTransform;
                    // Top-stretched anchors, a top-centre pivot and a zero sizeDelta make the
                    // panel as wide as ContentMessage and hang it from ContentMessage's top edge.
                    rectGo.anchorMin = new Vector2(0, 1);
					rectGo.anchorMax = new Vector2(1, 1);
					rectGo.position = new Vector3(0, 0);
					rectGo.anchoredPosition = new Vector3(0, 0);

					rectGo.pivot = new Vector3(0.5f, 1);
					rectGo.sizeDelta = new Vector2(0, 0);


					// on force la positio du scroll en haut
					Scrollbar VB = ScrollRectMessage.verticalScrollbar;
					Scrollbar HB = ScrollRectMessage.horizontalScrollbar;
					VB.value = 0;
					HB.value = 0;

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

        }
	}

	/// <summary>
	/// Replaces the picture grid with one GridInfo per entry whose id is positive and whose type is
	/// not negative; type must be at least as long as id. Unity defers Destroy to the end of the
	/// frame, so the old children still exist while the new ones are added.
	/// </summary>
	public void SetImages(int[] id, int[] type)
	{
		try
		{
			foreach (Transform child in grid2.transform)
			{
				Destroy(child.gameObject);
			}

			if (id != null)
			{
				for (int i = 0; i < id.Length; i++)
				{
					if (id[i] > 0 && type[i] >= 0)
					{
						GameObject gameobjetct;

						gameobjetct = Instantiate(GameController.This.Prefabs.GridInfo);
						gameobjetct.name = "Grid Information " + i;

						GridInfoController ctrlInfo = gameobjetct.GetComponent<GridInfoController>();
						ctrlInfo.Init(id[i], type[i], grid2.GetComponent<Assets.Scripts.UIElements.GridElement>().WantedHeight);

						gameobjetct.transform.SetParent(grid2.transform);

						Assets.Scripts.UIElements.GridElement element = gameobjetct.GetComponent<Assets.Scripts.UIElements.GridElement>();
						// The first picture takes row 0, and each later one takes row i+1 with a
						// top margin. Example: three entries land on rows 0, 2 and 3.
						if (i == 0)
						{
							element.row = i;
						}
						else
						{
							element.row = i + 1;
							element.margin = MarginTypes.MarginTop;
						}
						RectTransform rectMission = gameobjetct.transform as RectTransform;
						rectMission.anchorMin = new Vector2(0.0f, 1);
						rectMission.anchorMax = new Vector2(0.0f, 1);
						rectMission.pivot = new Vector2(0.0f, 1.0f);
						rectMission.anchoredPosition = new Vector2(0.0f, 0.0f);
						gameobjetct.gameObject.SetActive(true);

						CanvasGroup ContainerOfAnim = gameobjetct.gameObject.GetComponent<CanvasGroup>();
						if (ContainerOfAnim == null)
						{
							ContainerOfAnim = gameobjetct.AddComponent<CanvasGroup>();
						}
						// Coroutines cannot start on an inactive object, so the fade-in runs only
						// when the page is active in the hierarchy.
						if (this.gameObject.activeInHierarchy == true)
						{
							StartCoroutine(UtilsUI.AnimationTooltip(true, ContainerOfAnim));
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void filtre_Click()
	{
        // Tag 0 means the panel is closed. Opening it sets 1 and clears the change flag, so only
        // changes made while it is open trigger a refill on close.
        if (Convert.ToInt32(ButtonFilters.Tag)==0)
        {
            ButtonFilters.Tag = 1;
            _shouldWeRefreshOnFiltersClosed = false;

            PanelFilters.GetComponent<Assets.Scripts.UIElements.ExtendedGrid>().SetDirty();
            PanelFilters.gameObject.SetActive(true);
        }
        else
        {
            CacherFiltres();
        }
    }
    /// <summary>
    /// Hides the panel, marks it closed and refills the list only if a checkbox changed. Both the
    /// filter button and the validate button close the panel through this method.
    /// </summary>
    private void CacherFiltres()
    {
        try
        {
            PanelFilters.gameObject.SetActive(false);
            ButtonFilters.Tag = 0;

            if (_shouldWeRefreshOnFiltersClosed)
                RemplirListView();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    private void RefreshNotifications()
    {
        // Counts the checked categories for the button badge. Example: three boxes checked shows
        // "3" on green, and none shows "0" on red.
        int nbrChecked = (checkBox_rumeurs.IsChecked ? 1 : 0) +
            (checkBox_signatures.IsChecked ? 1 : 0) +
            (checkBox_calendrier.IsChecked ? 1 : 0) +
            (checkBox_blessures.IsChecked ? 1 : 0) +
            (checkBox_recompenses.IsChecked ? 1 : 0);
        ButtonFilters.SetNotification(nbrChecked.ToString(),
            (nbrChecked == 0 ? GameController.This.StylesResources.ColorRed : GameController.This.StylesResources.ColorGreen),
            GameController.This.StylesResources.ColorTextSwitched);
    }

    public void BoutonValider_Click()
    {
        CacherFiltres();
    }
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
