/*
 * Drives the mail page: a datagrid lists the messages returned by the message service, filtered by
 * seven checkboxes, and selecting a row fills the header labels and lets the message object build
 * its own scrollable body. The stop field gates rebuilding: while it is non-zero, Remplir and
 * UpdateListView do nothing, and Awake raises it only while it switches every checkbox on.
 * Checkbox handlers only mark a pending refresh, and the list is rebuilt when the filter panel
 * closes. GetState and RemplirBack save and restore the sort and the selected message id across
 * navigation. Deleting keeps the service, the grid rows and _Data in step, and when no message can
 * be shown a tutorial text takes over the reading pane.
 */
using LibCONSTANTES.Messageries;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER;
using LibMETIER.IHM;
using LibMETIER.Messagerie;
using LibMETIER.Tutoriels;
using LibSVC;
using LibSVC.Messageries;
using LibSVC.Tutoriels;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MessagingScript : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// Refresh guard read by Remplir and UpdateListView; 0 allows a rebuild, and Awake sets it to 1
    /// only around its checkbox initialisation.
    /// </summary>
    private int stop;
    public ExtendedGrid gridContent;
    public Datagrid dataGrid1;
    /// <summary>
    /// UpdateListView maps the filters to message interfaces: checkBox1 rumour, 2 transfer, 3
    /// calendar, 4 infirmary, 5 report, 6 both team information and player reward, checkBox_stats
    /// statistics.
    /// </summary>
    public ExtendedCheckbox checkBox1;
    public ExtendedCheckbox checkBox2;
    public ExtendedCheckbox checkBox3;
    public ExtendedCheckbox checkBox4;
    public ExtendedCheckbox checkBox5;
    public ExtendedCheckbox checkBox6;
    public ExtendedCheckbox checkBox_stats;
    /// <summary>
    /// Shown in place of the grid by VerifierLeNombreDeDonnees when no message passed the filters.
    /// </summary>
    public TextController TextError;

    public ExtendedTextController LabelFrom;
    public ExtendedTextController LabelSubject;
    public TextController LabelDate;
    public SeparatorController Separator;

    public ExtendedButton DeleteButton;
    public ExtendedButton DeleteAllButton;

    /// <summary>
    /// Parent of the body built by the selected message; it is emptied on each selection change
    /// before the new body is attached.
    /// </summary>
    public GameObject ContentMessage;
    public ScrollRect ScrollRectMessage;

    /// <summary>
    /// Holds the info tiles built by SetImages, which destroys all of them at the start of each
    /// call.
    /// </summary>
    public GameObject grid2;

    /// <summary>
    /// Its Tag serves as the panel's open flag, 0 closed and 1 open, toggled by filtre_Click and
    /// reset by CacherFiltres; it also carries the filter count badge.
    /// </summary>
    public ExtendedButton ButtonFilters;
    public GameObject PanelFilters;

    public ExtendedTextController TitleFilters;
    public ExtendedButton ButtonValidateFilters;

    /// <summary>
    /// Set by any checkbox handler, cleared each time the panel opens; when true at closing time,
    /// CacherFiltres rebuilds the list.
    /// </summary>
    private bool _shouldWeRefreshOnFiltersClosed;

    private Coroutine coroutineImage;

    /// <summary>
    /// Links the grid to the game controller, fits the layout to the current screen, localises
    /// every label and starts with all filters on and nothing selected; any failure is logged and
    /// leaves the page partly set up.
    /// </summary>
    private void Awake()
    {
        dataGrid1.gameController = GameController.This;

        // Permet d'avoir le scrollview Message prendre les bonnes dimensions

        RectTransform sroll = ScrollRectMessage.viewport.transform as RectTransform;
        // Zero offsets make the viewport fill its ScrollRect exactly; dataGrid1_SelectionChanged
        // reapplies the same values each time a body is shown.
        sroll.offsetMin = new Vector2(0, 0);
        sroll.offsetMax = new Vector2(0, 0);

        try
        {
            ModifierLaTailleEnFonctionDeLaResolution(Screen.width, Screen.height);

            LabelDate.Text = string.Empty;
            LabelFrom.Text = string.Empty;
            LabelSubject.Text = string.Empty;
            // Nothing is selected yet, so deletion starts disabled.
            DeleteButton.IsEnabled = false;

            checkBox1.Text = Localisation.GetStringFromResources("INFO_LIGUE_RUMEUR");
            checkBox2.Text = Localisation.GetStringFromResources("SOUS_MENU_TRANSFERT");
            checkBox3.Text = Localisation.GetStringFromResources("INFO_LIGUE_CALENDRIER3");
            checkBox4.Text = Localisation.GetStringFromResources("INFO_LIGUE_BLESSURE");
            checkBox5.Text = Localisation.GetStringFromResources("OBSERVER_RAPPORT");
            checkBox6.Text = Localisation.GetStringFromResources("MESSAGE_INFO_ADMIN");
            checkBox_stats.Text = Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_NOM");

            DeleteAllButton.SetText(Localisation.GetStringFromResources("BOUTON_TOUT_SUPPRIMER"), true);
            DeleteButton.SetText(Localisation.GetStringFromResources("NEWSYS_SUPPRIMER"), true);
            DeleteButton.Tooltip = Localisation.GetStringFromResources("MESSAGERIE_SUPPRIMER");

            PanelFilters.gameObject.SetActive(false);

            ButtonValidateFilters.SetText(Localisation.GetStringFromResources("VALIDER"), true);
            TitleFilters.SetText(Localisation.GetStringFromResources("LISTE_FILTRE"), true, true);

            // Raised while the filters are switched on so that a Remplir or UpdateListView reached
            // in the meantime does nothing, and lowered right after so later refreshes work.
            stop = 1;
            checkBox1.isOn = true;
            checkBox2.isOn = true;
            checkBox3.isOn = true;
            checkBox4.isOn = true;
            checkBox5.isOn = true;
            checkBox6.isOn = true;
            checkBox_stats.isOn = true;
            stop = 0;
            dataGrid1.UnSelectAll();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Messages that passed the filters in the last rebuild, one per grid row; RemplirBack looks
    /// ids up in it and bouton_supprimer_Click removes entries alongside their rows.
    /// </summary>
    public List<ListMessage> _Data { get; set; }

    void Start()
    {
    }

    /// <summary>
    /// Page fill entry point; it does nothing while the stop guard is raised.
    /// </summary>
    public void Remplir()
    {
        if (stop == 0)
        {
            UpdateListView();
        }
    }

    /// <summary>
    /// Rebuilds the list, then applies a state saved by GetState: the sort column and direction,
    /// then either the remembered message is reselected and scrolled to, or the grid's own saved
    /// state is restored instead.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            Remplir();
            if (state != null)
            {
                if (state is StateDatagridUC)
                {
                    StateDatagridUC saved = (StateDatagridUC)state;
                    // A column index of -1 or a null direction means no sort is reapplied.
                    if (saved.ColumnIndex > -1)
                    {
                        if (saved.Direction != null)
                        {
                            this.dataGrid1.Sort(saved.ColumnIndex, saved.Direction.Value);
                        }
                    }
                    // GetState stores 0 when nothing was selected, so only positive ids are
                    // searched; an id no longer in _Data, deleted or filtered out, falls back to
                    // the saved grid state.
                    int id_message_affiche = Convert.ToInt32(state.VariablesToRemember["selected"]);
                    ListMessage message = null;
                    if (id_message_affiche > 0 && (message = (from u in _Data
                                                              where u.Id == id_message_affiche
                                                              select u).FirstOrDefault()) != null)
                    {
                        this.dataGrid1.SelectRow(message, true);
                        this.dataGrid1.ScrollToElement(message);
                    }
                    else
                    {
                        this.dataGrid1.RestoreStateDatagrid(saved.State);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Captures the grid's state and stores the selected message id under "selected", 0 when no row
    /// is selected; RemplirBack reads that key back.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl res = new StateDatagridUC(this.dataGrid1.SaveDatagridsState());
        ListMessage data = null;
        if (this.dataGrid1.SelectedRow != null)
        {
            data = (ListMessage)this.dataGrid1.SelectedRow.AssociatedObject;
        }
        res.AddVariableToRemember("selected", data != null ? data.Id : 0);
        return res;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Resizes the logos of the info tiles and relayouts the content grid, then fits the grid's
    /// text filter to the width: below 1300 it is emptied and hidden, below 1500 it is 100 wide,
    /// otherwise 150; for example width 1400 gives 100 and width 1920 gives 150.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        // Only direct children of this object are visited, not deeper descendants.
        foreach (Transform child in this.transform)
        {
            GridInfoController gridInfo = child.GetComponent<GridInfoController>();
            if (gridInfo != null)
            {
                gridInfo.SetSizeLogo();
            }
        }
        gridContent.SetDirty();

        if (width < 1300)
        {
            // Emptied as well as hidden, so no filter text lingers in a box the user can no longer
            // see or edit.
            dataGrid1.TextboxFilter.SetText(string.Empty, string.Empty);
            dataGrid1.TextboxFilter.gameObject.SetActive(false);
        }
        else
        {
            if (width < 1500)
            {
                dataGrid1.TextboxFilter.widthTextbox = 100;
            }
            else
            {
                dataGrid1.TextboxFilter.widthTextbox = 150;
            }
            var rectTransform = dataGrid1.TextboxFilter.transform as RectTransform;
            // Only the width follows widthTextbox; the current height is kept.
            rectTransform.sizeDelta = new Vector2(dataGrid1.TextboxFilter.widthTextbox, rectTransform.sizeDelta.y);

            dataGrid1.TextboxFilter.OnResolutionChanged(width, height);
            dataGrid1.TextboxFilter.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Full rebuild: columns and rows are recreated from the service, filtered by the checkboxes,
    /// the footer's unread count is set, a row is reselected and the empty text or tutorial is
    /// shown as needed; errors are logged and can leave a partly built grid.
    /// </summary>
    public void UpdateListView()
    {
        try
        {
            if (stop == 0)
            {
                this.Separator.gameObject.SetActive(true);
                // Captured before the rows are cleared so the same message can be selected again
                // after the rebuild.
                object selectedObject = (this.dataGrid1.SelectedRow != null) ? this.dataGrid1.SelectedRow.AssociatedObject : null;
                dataGrid1.ClearRows();
                dataGrid1.ClearColumns();
                // Column 0 holds the new-mail icon and column 1 the title;
                // dataGrid1_SelectionChanged reads the cells by these indexes.
                dataGrid1.AddColumn("columnImage", string.Empty, null, false, SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, false);
                dataGrid1.AddColumn("columnTitle", "Title", null, false, SizeTypes.Star, 0f, 0f, true, SortType.Ascending, false);
                _Data = new List<ListMessage>();
                try
                {
                    List<HeritageMessageEmail> messages1 = MessageEmail_SVC.RechercherTousLesMessages();
                    // nonLu counts over every message, including those the filters hide.
                    int nonLu = 0;
                    int nbtot = 0;
                    for (int i = 0; i < messages1.Count; i++)
                    {
                        int lu = messages1[i].Lu;
                        bool isBold = true;
                        byte priority = Messagerie_CONSTANTES.RechercherPrioriteParType(messages1[i].TypeEmail);
                        // An unread message gets isBold false and counts in nonLu, unless it has
                        // priority 2 with its interaction still pending; then, as for any read
                        // message, isBold stays true and it is not counted. For example, an unread
                        // priority 1 message adds one to nonLu.
                        if (lu == 0)
                        {
                            if (priority != 2 || messages1[i].InteractionEffectuee)
                            {
                                isBold = false;
                                nonLu += 1;
                            }
                        }
                        // Listed when it implements an interface whose checkbox is on; team
                        // information and player rewards share checkBox6, and national team
                        // information is listed whatever the filters.
                        if ((messages1[i] is IMessageRapport && checkBox5.isOn) || (messages1[i] is IMessageCalendrier && checkBox3.isOn) || (messages1[i] is IMessageRumeur && checkBox1.isOn) || (messages1[i] is IMessageInfirmerie && checkBox4.isOn) || (messages1[i] is IMessageTransfert && checkBox2.isOn) || (messages1[i] is IMessageInformationEquipe && checkBox6.isOn) || (messages1[i] is IMessageRecompenseJoueur && checkBox6.isOn) || (messages1[i] is IMessageStatistique && checkBox_stats.isOn) || (messages1[i] is IMessageInformationEquipeNationale))
                        {
                            string destinataire = messages1[i].Auteur;
                            int idEmail = messages1[i].Id;
                            int typeEmail = messages1[i].TypeEmail;
                            string subject = messages1[i].Sujet;
                            DateTime date = messages1[i].Date;
                            ListMessage due = new ListMessage(destinataire, subject, string.Empty, date, isBold, idEmail, typeEmail, messages1[i]);
                            _Data.Add(due);
                            RowData row = dataGrid1.AddRow(due);
                            var sprite = due.imgsourceNewEmail;
                            // With no new-mail sprite, the image cell receives a null texture and
                            // a false flag; the cell is sized with custom values 10 and 16.
                            row.AddCellImage(sprite?.texture, string.Empty, SizeTypes.Custom, SizeTypes.Custom, 10, 16, (sprite != null), null, null);
                            row.AddCellText(due.Titre, due.IsBold, null, true, null);
                            // Without a previous selection, the first listed message already read
                            // is picked; here the row object itself is kept for SelectRow.
                            if (selectedObject == null && messages1[i].Lu == 1)
                            {
                                selectedObject = row;
                            }
                            nbtot += 1;
                        }
                    }

                    // The footer gets the unread total over all messages, not only the listed
                    // ones.
                    GameController.This.footer.SetNbNonLu(nonLu);

                    dataGrid1.SetDirty();
                    // selectedObject is null, the previously selected ListMessage, or a row from
                    // this rebuild.
                    dataGrid1.SelectRow(selectedObject, true);

                    // Runs after the selection above, so the delete button reflects it.
                    VerifierLeNombreDeDonnees();

                    // If nothing could be selected, the first listed read message is tried, and
                    // with none the tutorial replaces the reading pane.
                    if (dataGrid1.SelectedRow == null)
                    {
                        ListMessage sel = (from u in _Data
                                           where u.Lu
                                           select u).FirstOrDefault();
                        if (sel != null)
                        {
                            this.dataGrid1.SelectRow(sel, true);
                        }
                        else
                        {
                            AfficherLesTutoriels();
                        }
                    }

                    // The filter badge is refreshed after every rebuild so its count matches the
                    // checkboxes.
                    RefreshNotifications();
                }
                catch (Exception ex)
                {
                    Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Shows the message of the grid's selected row: clears the previous body, marks an unread
    /// message read in the service, on its row and in the footer, fills the header and lets the
    /// message object build its body; with no valid selection the reading pane is hidden.
    /// </summary>
    public void dataGrid1_SelectionChanged(int index, object selectedObject)
    {
        try
        {
            int id = 0;
            this.Separator.gameObject.SetActive(true);
            ListMessage data = null;
            if (this.dataGrid1.SelectedRow != null)
            {
                data = (ListMessage)this.dataGrid1.SelectedRow.AssociatedObject;
                id = data.Id;
            }
            index = this.dataGrid1.SelectedIndex;
            MessageEmail email = null;

            // The previous body is cleared through the prefab pool and then by destroying each
            // child of ContentMessage, before a new body is attached.
            GameController.This.Prefabs.FindAndDestroyPooledObjects(ContentMessage.gameObject);

            foreach (Transform child in ContentMessage.transform)
            {
                Destroy(child.gameObject);
            }

            // The email is fetched again by id; id 0 (no row selected) or an id the service no
            // longer finds leads to the else branch.
            if (id > 0 && (email = Messagerie_SVC.RechercherEmailParId(id)) != null)
            {
                HeritageMessageEmail messageObject = MessageEmail_SVC.GetMessageFromType(email);
                if (messageObject.Lu == 0)
                {
                    if (email is MessageEmailImportant)
                    {
                        Messagerie_SVC.NePlusTolererUnMessage(email);
                    }
                    // Saved as read (1) in the service and mirrored on the row's ListMessage,
                    // whose Lu the fallback selection in UpdateListView reads.
                    Messagerie_SVC.UpdateLuEmail(id, 1);
                    data.Lu = true;
                    // Only rows built with isBold false, the unread ones counted in the footer,
                    // lose their icon and their style; the casts rely on column 0 being the image
                    // and column 1 the text.
                    if (!data.IsBold)
                    {
                        (this.dataGrid1.SelectedRow.Cells[1] as CellDataText).IsBold = false;
                        (this.dataGrid1.SelectedRow.Cells[1] as CellDataText).RefreshStyleText();
                        (this.dataGrid1.SelectedRow.Cells[0] as CellDataImage).IsVisible = false;
                        (this.dataGrid1.SelectedRow.Cells[0] as CellDataImage).RefreshPathImage();
                    }
                    // The footer is decremented here rather than recomputed.
                    GameController.This.footer.SetNbNonLuMoins1();
                }
                // Null ids only clear the tiles in grid2.
                this.SetImages(null, null);
                DateTime d = messageObject.Date;
                LabelFrom.Text = Localisation.GetStringFromResources("MESSAGE_DE") + " " + messageObject.Auteur;
                ContentSizeFitter fit = LabelSubject.GetComponent<ContentSizeFitter>();
                // AfficherLesTutoriels switches this fitter to Unconstrained, so it is set back to
                // PreferredSize for each message shown.
                fit.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
                // Short date pattern "d" of the current culture.
                LabelDate.Text = d.ToString("d", CultureInfo.CurrentCulture);
                LabelSubject.Text = Localisation.GetStringFromResources("MESSAGE_SUJET") + Localisation.GetColon() + messageObject.Sujet;
                // Each message type builds its own body object, which is reparented under
                // ContentMessage and made the ScrollRect content.
                GameObject contenu = messageObject.GetContenuEmail(this);
                contenu.transform.SetParent(ContentMessage.transform);
                RectTransform sroll = ScrollRectMessage.viewport.transform as RectTransform;
                sroll.offsetMin = new Vector2(0, 0);
                sroll.offsetMax = new Vector2(0, 0);

                ScrollRectMessage.content = contenu.transform as RectTransform;
                ScrollRectMessage.gameObject.SetActive(true);

                RectTransform contenuTransform = contenu.transform as RectTransform;
                // Stretched across the width and pinned to the top with a top pivot, so the body
                // starts at the top edge; zero sizeDelta makes its width match its parent's.
                contenuTransform.anchorMin = new Vector2(0, 1);
                contenuTransform.anchorMax = new Vector2(1, 1);
                contenuTransform.position = new Vector3(0, 0);
                // Assigned after position, so the anchored value is the one that stays.
                contenuTransform.anchoredPosition = new Vector3(0, 0);
                contenuTransform.pivot = new Vector3(0.5f, 1);
                contenuTransform.sizeDelta = new Vector2(0, 0);

                Scrollbar vertical = ScrollRectMessage.verticalScrollbar;
                Scrollbar horizontal = ScrollRectMessage.horizontalScrollbar;
                vertical.value = 0;
                horizontal.value = 0;

                // Delete is enabled only when the message's row data allows removal.
                DeleteButton.IsEnabled = data.PeutOnSupprimerCeMessage;

                this.LabelFrom.gameObject.SetActive(true);
                this.LabelDate.gameObject.SetActive(true);
                this.LabelSubject.gameObject.SetActive(true);
                this.grid2.gameObject.SetActive(true);
            }
            else
            {
                // No message: the header is emptied and hidden together with the tiles, and delete
                // is disabled.
                LabelDate.Text = string.Empty;
                LabelFrom.Text = string.Empty;
                ContentSizeFitter fit = LabelFrom.GetComponent<ContentSizeFitter>();
                fit.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
                LabelSubject.Text = string.Empty;
                LabelFrom.gameObject.SetActive(false);
                LabelDate.gameObject.SetActive(false);
                grid2.gameObject.SetActive(false);
                DeleteButton.IsEnabled = false;
                LabelSubject.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Switches between the grid and the empty-list text based on _Data, and enables delete only
    /// when rows exist and one is selected; callers run it after any change to rows or selection.
    /// </summary>
    public void VerifierLeNombreDeDonnees()
    {
        if (_Data == null || _Data.Count == 0)
        {
            this.dataGrid1.gameObject.SetActive(false);
            this.TextError.gameObject.SetActive(true);
            this.TextError.SetText(Localisation.GetStringFromResources("MESSAGERIE_VIDE"));
            DeleteButton.IsEnabled = false;
        }
        else
        {
            this.dataGrid1.gameObject.SetActive(true);
            this.TextError.gameObject.SetActive(false);
            if (this.dataGrid1.SelectedRow != null)
            {
                DeleteButton.IsEnabled = true;
            }
            else
            {
                DeleteButton.IsEnabled = false;
            }
        }
    }

    /// <summary>
    /// Rebuilds the tiles in grid2 from parallel arrays in which id[i] and type[i] describe tile i;
    /// pairs with an id of 0 or less or a negative type are skipped, type must be at least as long
    /// as id, and a null id only clears.
    /// </summary>
    public void SetImages(int[] id, int[] type)
    {
        try
        {
            foreach (Transform child in this.grid2.transform)
            {
                Destroy(child.gameObject);
            }
            if (id != null)
            {
                for (int i = 0; i < id.Length; i++)
                {
                    if (id[i] > 0 && type[i] >= 0)
                    {
                        GameObject gridInformation = Instantiate(GameController.This.Prefabs.GridInfo);
                        gridInformation.name = "Grid Information " + i;

                        GridInfoController info = gridInformation.GetComponent<GridInfoController>();
                        info.Init(id[i], type[i], grid2.GetComponent<GridElement>().WantedHeight);
                        gridInformation.transform.SetParent(grid2.transform);
                        GridElement gi = gridInformation.GetComponent<GridElement>();
                        // The first tile takes row 0 and each later one takes row i + 1 with a top
                        // margin, so indexes 0, 1 and 2 land on rows 0, 2 and 3; a skipped pair
                        // leaves a gap.
                        if (i == 0)
                        {
                            gi.row = i;
                        }
                        else
                        {
                            gi.row = i + 1;
                            gi.margin = MarginTypes.MarginTop;
                        }

                        RectTransform rectTransform = gridInformation.transform as RectTransform;
                        rectTransform.anchorMin = new Vector2(0, 1);
                        rectTransform.anchorMax = new Vector2(0, 1);
                        rectTransform.pivot = new Vector2(0, 1);
                        rectTransform.anchoredPosition = new Vector2(0, 0);

                        gridInformation.gameObject.SetActive(true);

                        // A CanvasGroup is passed to the tooltip animation below, so one is added
                        // when the prefab has none.
                        CanvasGroup canvasGroup = gridInformation.gameObject.GetComponent<CanvasGroup>();
                        if (canvasGroup == null)
                        {
                            canvasGroup = gridInformation.AddComponent<CanvasGroup>();
                        }

                        // Unity cannot start a coroutine on an inactive object, so the animation
                        // only runs while this page is active.
                        if (this.gameObject.activeInHierarchy)
                        {
                            StartCoroutine(UtilsUI.AnimationTooltip(true, canvasGroup, false));
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Returns the email held by the selected row's ListMessage, or null when no row is selected or
    /// an error is logged; the service is not queried.
    /// </summary>
    public MessageEmail RechercherSelectedEmail()
    {
        MessageEmail email = null;
        try
        {
            if (this.dataGrid1.SelectedRow != null)
            {
                ListMessage data = (ListMessage)this.dataGrid1.SelectedRow.AssociatedObject;
                email = data.MessageEmailObjet;
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        return email;
    }

    /// <summary>
    /// Page key that AfficherLesTutoriels passes to Tutoriels_SVC to find this page's tutorials.
    /// </summary>
    public override string ToString()
    {
        return "messagerie";
    }

    /// <summary>
    /// The refreshed grid must have at least three columns, since column 2 is read.
    /// </summary>
    public void LayoutRefreshed(ExtendedGrid grid)
    {
        //permet d'avoir le label qui conserve la ligne
        float width = grid.Columns[2].ActualWidth;
        Rect rect = (LabelSubject.transform as RectTransform).rect;
        rect.width = width;
    }

    /// <summary>
    /// Toggles the filter panel using ButtonFilters.Tag; opening clears the pending refresh flag
    /// and relayouts the panel before showing it, so only changes made during this opening cause a
    /// rebuild at closing.
    /// </summary>
    public void filtre_Click()
    {
        if (Convert.ToInt32(ButtonFilters.Tag) == 0)
        {
            ButtonFilters.Tag = 1;
            _shouldWeRefreshOnFiltersClosed = false;
            PanelFilters.GetComponent<ExtendedGrid>().SetDirty();
            PanelFilters.gameObject.SetActive(true);
        }
        else
        {
            CacherFiltres();
        }
    }

    /// <summary>
    /// Hides the panel, resets the tag and rebuilds the list only if a checkbox changed while it
    /// was open.
    /// </summary>
    private void CacherFiltres()
    {
        try
        {
            PanelFilters.gameObject.SetActive(false);

            ButtonFilters.Tag = 0;
            if (_shouldWeRefreshOnFiltersClosed)
            {
                UpdateListView();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// The badge shows how many of the seven filters are checked, red when none is and green
    /// otherwise; with all on it shows 7 in green.
    /// </summary>
    private void RefreshNotifications()
    {
        int count = (checkBox1.IsChecked ? 1 : 0) +
                    (checkBox2.IsChecked ? 1 : 0) +
                    (checkBox3.IsChecked ? 1 : 0) +
                    (checkBox4.IsChecked ? 1 : 0) +
                    (checkBox5.IsChecked ? 1 : 0) +
                    (checkBox6.IsChecked ? 1 : 0) +
                    (checkBox_stats.IsChecked ? 1 : 0);
        ButtonFilters.SetNotification(count.ToString(), count == 0 ? GameController.This.StylesResources.ColorRed : GameController.This.StylesResources.ColorGreen, GameController.This.StylesResources.ColorTextSwitched);
    }

    /// <summary>
    /// Closing by Validate goes through the same path as a second click on the filter button.
    /// </summary>
    public void BoutonValider_Click()
    {
        this.CacherFiltres();
    }

    /// <summary>
    /// Like each checkbox handler below, this only records that a rebuild is due; newValue is not
    /// used, since UpdateListView reads the checkboxes themselves.
    /// </summary>
    public void checkBox_ClubInfos_Checked(bool newValue)
    {
        try
        {
            _shouldWeRefreshOnFiltersClosed = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void checkBox_Rumors_Checked(bool newValue)
    {
        try
        {
            _shouldWeRefreshOnFiltersClosed = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void checkBox_signatures_Checked(bool newValue)
    {
        try
        {
            _shouldWeRefreshOnFiltersClosed = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void checkBox_schedule_Checked(bool newValue)
    {
        try
        {
            _shouldWeRefreshOnFiltersClosed = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void checkBox_injuries_Checked(bool newValue)
    {
        try
        {
            _shouldWeRefreshOnFiltersClosed = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void checkBox_rapports_Checked(bool newValue)
    {
        try
        {
            _shouldWeRefreshOnFiltersClosed = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void checkBox_stats_Checked(bool newValue)
    {
        try
        {
            _shouldWeRefreshOnFiltersClosed = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Deletes the selected message from the service, its grid row and _Data, then selects the row
    /// now at the same index, else the one before, else the first; an empty list shows the
    /// tutorial. For example, deleting index 4 of 5 leaves 4 rows, 4 &lt; 4 fails, and index 3 is
    /// selected.
    /// </summary>
    public void bouton_supprimer_Click()
    {
        try
        {
            MessageEmail message = this.RechercherSelectedEmail();
            int index = this.dataGrid1.SelectedIndex;
            if (message != null)
            {
                this.Separator.gameObject.SetActive(true);
                Messagerie_SVC.SupprimerEmailParId(message.Id);
                this.dataGrid1.RemoveRow(index);
                // First() throws when no entry matches; the catch then logs the error and the
                // reselection below is skipped.
                _Data.Remove((from u in _Data where u.MessageEmailObjet.Id == message.Id select u).First());
            }
            if (_Data.Count > 0)
            {
                if (index < _Data.Count && index > -1)
                {
                    this.dataGrid1.SelectRow(index, true);
                }
                else if (index - 1 < _Data.Count && index > 0)
                {
                    this.dataGrid1.SelectRow(index - 1, true);
                }
                else
                {
                    // Reached for instance with index -1, when no row was selected.
                    this.dataGrid1.SelectRow(0, true);
                }
            }
            else
            {
                AfficherLesTutoriels();
            }

            VerifierLeNombreDeDonnees();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Removes every message the service treats as non-blocking and rebuilds, then always runs
    /// AfficherLesTutoriels, which hides the reading pane even if messages remain listed.
    /// </summary>
    public void bouton_tout_supprimer_Click()
    {
        try
        {
            Messagerie_SVC.SupprimerTousLesMessagesNonBloquants();
            this.UpdateListView();
            VerifierLeNombreDeDonnees();
            AfficherLesTutoriels();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Hides the reading pane; when this page has at least two tutorials, the second one's text is
    /// shown as a hyperlink in the subject label and the message viewport is emptied.
    /// </summary>
    private void AfficherLesTutoriels()
    {
        Separator.gameObject.SetActive(false);
        LabelFrom.gameObject.SetActive(false);
        LabelDate.gameObject.SetActive(false);
        LabelSubject.gameObject.SetActive(false);
        grid2.gameObject.SetActive(false);
        List<Tutoriel> tutoriels = Tutoriels_SVC.RechercherTousLesTutorielsDeLaPage(ToString());
        if (tutoriels.Count > 1)
        {
            LabelSubject.GetXamlHyperlink(Tutoriels_SVC.RechercherLeTexteDUnTutoriel(tutoriels[1]), null);
            ContentSizeFitter fit = LabelSubject.GetComponent<ContentSizeFitter>();
            // The fitter stops sizing the label to the tutorial text; dataGrid1_SelectionChanged
            // sets it back to PreferredSize.
            fit.verticalFit = ContentSizeFitter.FitMode.Unconstrained;

            // Every child of the viewport is destroyed, removing whatever was left from the last
            // message shown.
            foreach (RectTransform v in ScrollRectMessage.viewport.transform)
            {
                Destroy(v.gameObject);
            }
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return false;
    }
}
