/*
 * Builds the schedule page of a competition, either as one tab per reached phase or as a single
 * phase view, or shows a localized message when the schedule cannot be shown. Init must run first,
 * since every other method reads the _competition, _phase and tabControl1.TabObjects state it
 * builds. Remplir and RemplirBack refresh each child IPageBPM view. GetState saves each child's
 * state under its tab index ("0" for the single phase) plus the selected tab, and RemplirBack
 * reads those same keys back. Update(id) runs Init again only when the competition id changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UIElements;
using LibCONSTANTES.Constantes;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Phases;
using LibMETIER.IHM;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Competitions.Nationales;
using LibTRANSVERSE.Helper;
using LibLOCA;
using UnityEngine;
using UnityEngine.UI;
using MonoBehaviour = UnityEngine.MonoBehaviour;

/// <summary>
/// Page controller for a competition calendar. Tab mode and single phase mode are told apart by
/// whether _phase is null.
/// </summary>
public class ScheduleCompetitionGenericController : MonoBehaviour, IPageBPM, IPageCompetition, IDisposable
{
    public TabControl tabControl1;
    /// <summary>Le texte affiché en cas d'erreur</summary>
    public ExtendedTextController textBlock_erreur;
    public GameObject grid_content;
    public GameObject grid_one_phase;
    public GameObject TabTemplate;
    public GameObject TabsObject;

    /// <summary>Référence vers la compétition</summary>
    public Competition _competition;

    /// <summary>Affichage des classements</summary>
    private bool _afficherClassement;

    public static int jour;
    public static int jour_max;
    public static DateTime date_today;
    public bool isClassementActuellementAffiche;

    /// <summary>Contenu de la phase unique (tournoi)</summary>
    private GameObject _phase;

    /// <summary>
    /// Methode Awake par défaut de Unity
    /// </summary>
    void Awake()
    {

    }

    void Update()
    {
    }

    /// <summary>Initialisation du controler</summary>
    /// <param name="competition">Compétition</param>
    /// <param name="afficher_classement">True si on affiche les classements</param>
    public void Init(Competition competition, bool afficher_classement)
    {
        try
		{
            // Stored so that Update can rebuild the page with the same ranking setting.
            _afficherClassement = afficher_classement;

			// on attribue la compétition 
			_competition = competition;
			// An unplayable competition hides the tab control and shows only the error text.
			if (!Competitions_SVC.EstCeQueLeChampionnatEstJouable(_competition))
			{
                tabControl1.gameObject.SetActive(false);
                textBlock_erreur.gameObject.SetActive(true);
                textBlock_erreur.Text = Localisation.GetStringFromResources("COMPETITION_NON_JOUABLE_CALENDRIER");
            }
			else
			{
				// Compétition internationale : on vérifie que c'est bien maintenant qu'elle se joue
                if (_competition is CompetitionInternationale et &&
                    CompetitionsNationales_SVC.RechercherLAnneeQuandSeJoueLaProchaineCompetition(et) != Calculs.GetAnneeDebut())
                {
                    tabControl1.gameObject.SetActive(false);
                    textBlock_erreur.gameObject.SetActive(true);
                    // The "#date" token in the localized text is replaced with the start date of
                    // the next edition, formatted with the short date pattern "d" of the current
                    // culture.
                    textBlock_erreur.Text = Localisation.GetStringFromResources("CALENDRIER_PROCHAINE_COMPETITION").Replace("#date", CompetitionsNationales_SVC.RechercherLaDateDeDebutDeLaProchaineCompetition(et).ToString("d", Localisation.CurrentCulture));
				}
				// On peut afficher le planning
				else
				{
					tabControl1.gameObject.SetActive(true);
					textBlock_erreur.gameObject.SetActive(false);

					tabControl1.ClearTabitems();

					// Sorting by Ordre makes the phases that are already reached a prefix of the
					// list. AjouterUnePhase relies on this because it writes tabs[i] with the list
					// index.
					var listeDesPhases = _competition.Regles.ListePhases.OrderBy(u => u.Ordre).ToList();

					byte avancement = Competitions_SVC.RechercherAvancementDeLaCompetition(_competition.Id);
					// Ordre is a byte, since avancementMax is passed as a byte. With avancement
					// 255 every phase passes the checks below, so all phases get a tab and indice
					// ends on the last one.
					var avancementMax = listeDesPhases[listeDesPhases.Count - 1].Ordre;
					if (avancement != 255)
						avancementMax = avancement;

					List<string> liste_phases = new List<string>();

					tabControl1.ClearTabitems();
					int indice = 0;

					// Si Championnat
					if (listeDesPhases.Count > 1)
					{
						GetComponent<Image>().enabled = false;
						grid_content.GetComponent<GridElement>().margin = MarginTypes.Default;
						// Example: phases with Ordre 1, 2, 3 and avancement 2 give a tabs array of
						// length 2, tabs for phases 1 and 2, and indice 1, which selects the
						// second tab.
						Tab[] tabs = new Tab[avancement == 255 ? listeDesPhases.Count : listeDesPhases.Where(u => avancement >= u.Ordre).Count()];
						for (int i = 0; i < listeDesPhases.Count; i++)
						{
							if (avancement == 255 || avancement >= listeDesPhases[i].Ordre)
							{
								AjouterUnePhase(listeDesPhases[i], avancementMax, _afficherClassement, tabs, i);
							}
							if (avancement >= listeDesPhases[i].Ordre)
								indice = i;
							// Every phase name is added to the headers, including phases that got
							// no tab.
							liste_phases.Add(listeDesPhases[i].NomPhase);
						}

						// On sélectionne le premier onglet actif : l'onglet "actuel" de ce championnat
						tabControl1.TabObjects = tabs;
						// Selects the last reached phase.
						tabControl1.SelectedIndex = indice;
						tabControl1.SetHeaders(liste_phases, liste_phases);
					}
					// Sinon, tournoi
					else if (listeDesPhases.Count == 1)
					{
						// Tournament mode shows the background image and uses the margined layout.
						// Tab mode uses the opposite settings.
						GetComponent<Image>().enabled = true;
						grid_content.GetComponent<GridElement>().margin = MarginTypes.Margin;
						grid_one_phase.gameObject.SetActive(true);
						// With the tab control hidden and _phase set, later refresh and state
						// calls take their _phase branch.
						tabControl1.gameObject.SetActive(false);

						_phase = CreerUnUserControlPourLaPhase(listeDesPhases[0], _afficherClassement);

						_phase.transform.SetParent(grid_one_phase.transform, false);
					}

				}
			}
		}
		catch (Exception ex)
		{
			// Exceptions are logged and not rethrown, so a failure can leave the page partly
			// built.
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
    }

	/// <summary>
	/// Retourne l'id de la compétition affichée.
	/// </summary>
	/// <returns></returns>
	public int GetIdCompetition()
	{
		// Throws NullReferenceException if no competition has been assigned.
		return _competition.Id;
	}

	public bool CanStillBeDisplayed()
	{
		return true;
	}

	/// <summary>Recharger les données</summary>
	public void Remplir()
    {
        try
		{
            RefreshUCDesPhases();
        }
		catch (Exception ex)
		{
	        Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
    }

    /// <summary>
    /// When state is given, each child view is restored from its saved entry: key "0" for the
    /// single phase, the tab index as a string for tabs. A child with no saved entry is simply
    /// refilled.
    /// </summary>
    private void RefreshUCDesPhases(StateUserControl state = null)
    {
        try
        {
            if (_phase != null)
            {
                // GetComponentInChildren also checks _phase itself.
                var ihmRecurrente = _phase.GetComponentInChildren<IPageBPM>();

                // Cas tournoi
                if (ihmRecurrente != null)
                {
                    if (state != null && state.VariablesToRemember.ContainsKey("0"))
                        ihmRecurrente.RemplirBack((StateUserControl)state.VariablesToRemember["0"]);
                    else
                        ihmRecurrente.Remplir();
                }
                else
                {
                    Debug.Log("Can't find component in children");
                }
            }
            else
            {
                for (int i = 0; i < tabControl1.TabObjects.Length; i++)
                {
                    Tab objetTab = tabControl1.TabObjects[i];
                    // Tabs without content are skipped.
                    if (objetTab.TabContent != null)
                    {
                        IPageBPM ihmRecurrente = objetTab.TabContent.GetComponentInChildren<IPageBPM>();
                        if (ihmRecurrente != null)
                        {
                            if (state != null && state.VariablesToRemember.ContainsKey(i.ToString()))
                                ihmRecurrente.RemplirBack((StateUserControl)state.VariablesToRemember[i.ToString()]);
                            else
                                ihmRecurrente.Remplir();
                        }
                        else
                        {
                            Debug.Log("Can't find component in children");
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

    /// <summary>Recharger la page  dans un état donnée</summary>
    /// <param name="state">l'état souhaité</param>
    public void RemplirBack(StateUserControl state)
    {
		try
		{
			RefreshUCDesPhases(state);          
            // The tab is selected after the children are refreshed. A state without the
            // "tabControl1" key throws, and the error is caught and logged.
            tabControl1.SelectedIndex = Convert.ToInt32(state.VariablesToRemember["tabControl1"]);
		}
		catch (Exception ex)
		{
	        Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
    }

    /// <summary>Méthode permettant d'obtenir l'état actuelle de la page</summary>
    /// <returns>L'état actuel de la page</returns>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();

        if (_phase != null)
        {
            // Only _phase itself is searched here, whereas RefreshUCDesPhases also searches its
            // children.
            var page = _phase.GetComponent<IPageBPM>();
            if (page != null)
            {
                state.AddVariableToRemember("0", page.GetState());
            }
        }
        else
        {
            for (int i = 0; i < tabControl1.TabObjects.Length; i++)
            {
                Tab objectTab = tabControl1.TabObjects[i];
                if (objectTab.TabContent != null)
                {
                    IPageBPM ihmRecurrente = objectTab.TabContent.GetComponentInChildren<IPageBPM>();
                    if (ihmRecurrente != null)
                    {
                        // The key matches the one RefreshUCDesPhases looks up for the same tab
                        // index.
                        state.AddVariableToRemember(i.ToString(), ihmRecurrente.GetState());
                    }
                    else
                    {
                        Debug.Log("Can't find component in children");
                    }
                }
            }
        }

        // The selected index is stored in both modes.
        state.AddVariableToRemember("tabControl1", tabControl1.SelectedIndex);
        return state;
    }

    /// <summary>Redimensionner la page suivant la résolution</summary>
    /// <param name="width">Nouvelle largeur</param>
    /// <param name="height">Nouvelle hauteur</param>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
		try
		{
			// Only the tab contents are visited; the single phase view under _phase is not resized
			// here.
			for (int i = 0; i < tabControl1.TabObjects.Length; i++)
			{
				Tab tab = tabControl1.TabObjects[i];

				// Every IPageBPM in the tab is resized, not only the first one.
				IPageBPM[] matches = tab.TabContent.GetComponentsInChildren<IPageBPM>();
				foreach (IPageBPM ihmRecurrente in matches)
				{
					ihmRecurrente.ModifierLaTailleEnFonctionDeLaResolution(width, height);
				}
			}
		}
		catch (Exception ex)
		{
	        Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
    }

    /// <summary>Ajouter une phase dans le PivotTab</summary>
    /// <param name="phaseCompetition">La phase que l'on veut ajouter</param>
    /// <param name="avancement_max">L'avancement max de la compétition</param>
    private void AjouterUnePhase(PhaseCompetition phaseCompetition, byte avancement_max, bool afficher_classement, Tab[] tabs, int tabIndex)
    {
		try
		{
			// Ajout d'un nouvel onglet
            GameObject tabGO = Instantiate(TabTemplate);
            // Names include the phase index, so each instantiated tab has a distinct name.
            tabGO.name = "TabTemplate_" + tabIndex;
            Tab tab = new Tab
            {
                Header = phaseCompetition.NomPhase,
                TabObject = tabGO,
                TabContent = tabGO.GetComponent<BlocController>().Content,
                IsVisible = true,
                IsEnabled = true,
                Name = "tab_" + tabIndex
            };

            tabGO.SetActive(true);
            // Passing false keeps the template's local layout instead of its world position.
            tabGO.transform.SetParent(TabsObject.transform, false);

			// On ajoute le user control correspondant au type de la phase
			GameObject content = CreerUnUserControlPourLaPhase(phaseCompetition, afficher_classement);
			// If no view exists for the phase type, the tab object stays parented but its slot in
			// tabs stays null.
			if (content != null)
			{
                content.transform.SetParent(tab.TabContent.transform, false);
                tabs[tabIndex] = tab;
			}
		}
		catch (Exception ex)
		{
	        Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}

    }

    /// <summary>Créer un user control à partir d'une phase</summary>
    /// <param name="phaseCompetition">La phase</param>
    /// <returns>L'user controle créer</returns>
    private GameObject CreerUnUserControlPourLaPhase(PhaseCompetition phaseCompetition, bool afficher_classement)
    {
        GameObject content = null;

		try
		{
            // Ranking phases receive the afficher_classement flag, elimination phases do not, and
            // any other phase type returns null.
            if (phaseCompetition is PhaseClassement prc)
            {
                content = Instantiate(GameController.This.Prefabs.CompetitionSchedule_PhaseClassement);
                content.GetComponent<PhaseClassementController>().Init(this, prc, afficher_classement);
            }
            else if (phaseCompetition is PhaseElimination pe)
            {
                content = Instantiate(GameController.This.Prefabs.CompetitionSchedule_PhaseElimination);
                content.GetComponent<PhaseEliminationController>().Init(this, pe);
            }
            if (content != null)
            {
                // The view is activated so that it shows even if the prefab is saved inactive.
                content.gameObject.SetActive(true);
            }
        }
		catch (Exception ex)
		{
	        Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}

        return content;
    }

    public void Dispose()
    {
		 // Only the single phase view is disposed; tab contents are not visited.
		 if (_phase != null)
        {
            var page = _phase.GetComponent<IPageBPM>();
            if (page != null && page is IDisposable)
            {
                (page as IDisposable).Dispose();
            }
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    public void Update(int id_competition, bool refresh = true)
    {
        // A different competition rebuilds the phases through Init; the same one is only looked up again.
        var competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
        // A null _competition also counts as a change, so the first call always builds the page.
        if (_competition == null || _competition.Id != id_competition)
        {
            if (_phase != null)
            {
                // The previous tournament view is destroyed so that Init does not leave it under
                // grid_one_phase.
                Destroy(_phase);
                _phase = null;
            }
            // The ranking setting from the previous Init is kept.
            Init(competition, _afficherClassement);
        }
        else
            _competition = competition;
        // Refilling happens after any rebuild, so it applies to the new views.
        if (refresh)
            Remplir();
    }
}
