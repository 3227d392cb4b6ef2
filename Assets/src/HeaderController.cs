/*
 * Builds and drives the top header bar of the game's UI: a row of top-level menu buttons, a row of
 * sub-menu buttons under the selected one, back/forward page history, a date label, a search box,
 * a next-day button, settings and help drop-downs and music controls. UpdateState records the
 * current GameState and rebuilds the header for it. During play, ActiverMenusSelonEquipe fills the
 * top row from the managed club and national team. Clicking a top button runs PasserMenuActif,
 * which selects it and calls AfficherSousMenu to fill the sub-menu row. Sub-menu clicks go through
 * SubMenuClick, which logs a metric and then runs the stored callback. Top and sub-menu buttons
 * carry their behaviour in their Tag objects, so the tag shapes built here must match the type
 * checks used when they are read back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

using Assets.Scripts.UIElements;

using LibCONSTANTES.Options;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibSVC.Calendriers;
using LibSVC.Coachs;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Metrics;
using LibSVC.Tutoriels;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Competitions;

public class HeaderController : MonoBehaviour, IUIComponent
{
    /// <summary>
    /// Set only by UpdateState; CreateButtons, Page_retour and Page_suivant read it, so calling
    /// them before UpdateState behaves as if the default GameState value were current.
    /// </summary>
    private GameState _state;
    public GameController gameController;

    public GameObject History;
    public GameObject SearchAndNextDay;
    /// <summary>
    /// Parent of the top-level menu buttons. GetActualButton, SetAllMenusInactive and the focus
    /// search expect every child here to carry an ExtendedButton.
    /// </summary>
    public GameObject Buttons;
    public GameObject Icons;
    /// <summary>
    /// Parent of the sub-menu buttons. MettreLeFocusSurLeSousMenuCorrespondant picks a child by the
    /// index its entry has in the selected button's TagButtonMenu list, so children must keep that
    /// list's order.
    /// </summary>
    public GameObject SubMenus;
    public GameObject ButtonHome;
    public TextboxController searchBar;
    public Image horizontalSeparation;
    /// <summary>
    /// Inactive prototype cloned by both AjouterUnBouton overloads. Clones copy its inactive state,
    /// so each clone is switched on by hand after it is set up.
    /// </summary>
    public ExtendedButton buttonTemplate;
    public ExtendedButton subMenuTemplate;
    public ExtendedButton buttonNextDay;
    public ExtendedButton ButtonPrevious;
    public ExtendedButton ButtonNext;
    public ScheduleSimulationController ScheduleSimulation;

    public ComboBox bouton_date;
    public ComboBox ButtonSettings;
    public ComboBox ButtonHelp;
    public ComboBox ButtonMusic;

    public GameMusicController Music;

    /// <summary>
    /// Runs only when gameController and its StylesResources are set. Otherwise the separator keeps
    /// its colour and the templates keep whatever active state the scene gave them.
    /// </summary>
    void Awake()
    {
        if (this.gameController != null && this.gameController.StylesResources != null)
        {
            this.horizontalSeparation.color = this.gameController.StylesResources.ColorTextButtonNormal;
            // Hides the prototypes so they never show as real menu entries. Clones made from them
            // start inactive and are activated only once their text, parent and tag are set.
            this.buttonTemplate.gameObject.SetActive(false);
            this.subMenuTemplate.gameObject.SetActive(false);

            this.OnResolutionChanged(Screen.width, Screen.height);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each state shows its own set of header parts. GameState.MainMenu and GameState.InGame switch
    /// visibility here. Any other state skips the switch but still rebuilds the settings list and
    /// the button rows below.
    /// </summary>
    public void UpdateState(GameState state)
    {
		_state = state;
		switch (_state)
		{
			case GameState.MainMenu:
				this.ButtonHome.gameObject.SetActive(true);
				SetupHelp();
				History.SetActive(false);
				SearchAndNextDay.gameObject.SetActive(false);
				// Closes the date drop-down on the way back to the main menu, as well as hiding it
				// on the next line.
				this.CacherMenuCalendrier();
				this.bouton_date.gameObject.SetActive(false);
				break;
			case GameState.InGame:
				History.SetActive(true);
				this.ButtonHome.gameObject.SetActive(false);
				this.bouton_date.gameObject.SetActive(true);
				// Clears any earlier search text and shows the localized placeholder instead.
				searchBar.SetText(string.Empty, Localisation.GetStringFromResources("SEARCH_PLACE_HOLDER"));
				SearchAndNextDay.gameObject.SetActive(true);
				this.buttonNextDay.SetText(Localisation.GetStringFromResources("SIMULER_PROCHAIN_JOUR"), true);
				this.buttonNextDay.Tooltip = Localisation.GetStringFromResources("SIMULER_1");
				this.ScheduleSimulation.InitSchedule();
				break;
		}
        // Runs after the switch for every state, so the settings menu always matches the state
        // just recorded in _state.
        SetupOptions(state);
        CreateButtons();
        // Marks the icon grid dirty so it re-lays out after the header parts shown or hidden
        // above.
        Icons.GetComponent<ExtendedGrid>().SetDirty();
    }

    /// <summary>
    /// In the main menu the top row gets three direct-action buttons and the sub-menu row is
    /// hidden. In play both rows are emptied and the sub-menu row is shown, leaving the top row
    /// empty. ActiverMenusSelonEquipe is the method here that fills it for play. Any other state
    /// leaves both rows untouched.
    /// </summary>
    public void CreateButtons()
    {
        switch (_state)
        {
            case GameState.MainMenu:
                ClearButtons();
                ClearSubMenus();
                // This overload tags the button with a (callback, name) pair. AfficherSousMenu
                // therefore runs the callback at once instead of listing sub-menus.
                AjouterUnBouton(Localisation.GetStringFromResources("NEW_PARTIE_TITRE"), new ClickEventHyperlink(gameController.DisplayNewCareer), "DisplayNewCareer");
                AjouterUnBouton(Localisation.GetStringFromResources("CHARGER_PARTIE_TITRE"), new ClickEventHyperlink(gameController.DisplayLoadCareer), "DisplayLoadCareer");
                AjouterUnBouton(Localisation.GetStringFromResources("DATAEDITOR_LINK"), new ClickEventHyperlink(gameController.DisplayDataEditor), "DisplayDataEditor");
                SubMenus.SetActive(false);
                break;
            case GameState.InGame:
                ClearButtons();
                ClearSubMenus();
                SubMenus.SetActive(true);
                break;
            default:
                break;
        }
    }

    private void ClearButtons()
    {
        // Destroying children while looping over the Transform works because Unity removes
        // destroyed objects only at the end of the frame. The old buttons therefore stay in the
        // hierarchy for the rest of this frame.
        foreach (Transform child in Buttons.transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Relabels the next-day button as "next game" when a match is scheduled on the current date
    /// for a team the coach can train. The club is checked first. The national team is checked only
    /// when the club gives no match. Any exception is logged and the label is left as it was.
    /// </summary>
    public void SetButtonNextDayState()
    {
        try
        {
            CalendrierMatch calendrier = null;

            // An Equipe_id of 0 or below means no club, so the availability check and the match
            // lookup are skipped.
            if (Partie_Memoire.Equipe_id > 0 && Coachs_SVC.EstCeQueLeCoachEstDisponiblePourEntrainer(Partie_Memoire.Coach_id, EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id)))
            {
                var liste_matchs = Calendrier_SVC.RechercherMatchParDateEtEquipe(Partie_Memoire.DateActuelle, Partie_Memoire.Equipe_id);
                if (liste_matchs != null)
                {
                    // Only whether some match exists matters, so the first one returned is enough.
                    // A null or empty result leaves calendrier null.
                    calendrier = liste_matchs.FirstOrDefault();
                }
            }

            // Reached only when the club step found no match. With a club match on the same day,
            // the national team is never looked at.
            if (calendrier == null && Partie_Memoire.EquipeNationaleId > 0 && Coachs_SVC.EstCeQueLeCoachEstDisponiblePourEntrainer(Partie_Memoire.Coach_id, EquipesNationales_SVC.RechercherEquipeNationaleParId(Partie_Memoire.EquipeNationaleId)))
            {
                var liste_matchs = Calendrier_SVC.RechercherMatchParDateEtEquipe(Partie_Memoire.DateActuelle, Partie_Memoire.EquipeNationaleId);
                if (liste_matchs != null)
                {
                    calendrier = liste_matchs.FirstOrDefault();
                }
            }

            if (calendrier != null)
            {
                this.buttonNextDay.SetText(Localisation.GetStringFromResources("BUTTON_NEXT_GAME"), true);
            }
            else
            {
                this.buttonNextDay.SetText(Localisation.GetStringFromResources("SIMULER_PROCHAIN_JOUR"), true);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("SetButtonNextDayState"));
        }
    }


    private void ClearSubMenus()
    {
        foreach (Transform child in SubMenus.transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Builds a top-level button that carries one action instead of a sub-menu list. The
    /// Tuple&lt;ClickEventHyperlink, string&gt; tag is the shape AfficherSousMenu checks to call
    /// the action straight away.
    /// </summary>
    private void AjouterUnBouton(string text, ClickEventHyperlink function, string functionName)
    {
        ExtendedButton button_ = Instantiate<ExtendedButton>(buttonTemplate);

        button_.SetText(text, true);
        button_.transform.SetParent(Buttons.transform);
        button_.name = "Menu " + text;
        // Every top button's click goes to PasserMenuActif first. The real action or sub-menu is
        // then chosen from the tag, not from this handler.
        button_.LeftClick = new ClickEventHyperlink(this.PasserMenuActif);
        button_.Tag = new Tuple<ClickEventHyperlink, string>(function, functionName);
        button_.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds a top-level button whose tag is the list of sub-menu entries AfficherSousMenu turns
    /// into buttons.
    /// </summary>
    private void AjouterUnBouton(string text, List<TagButtonMenu> liste)
    {
        ExtendedButton button_ = Instantiate<ExtendedButton>(buttonTemplate);

        button_.SetText(text, true);
        button_.transform.SetParent(Buttons.transform);
        button_.name = "Menu " + text;
        button_.LeftClick = new ClickEventHyperlink(PasserMenuActif);
        // A null list becomes an empty one, so the tag still passes the List<TagButtonMenu> check
        // and simply gives no sub-menu buttons.
        button_.Tag = liste != null ? liste : new List<TagButtonMenu>();
        button_.gameObject.SetActive(true);
    }

    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        double hauteurIcone = 250;

        if (newWidth >= 1700)
        {
            hauteurIcone = 250;
        }
        else if (newWidth >= 1500)
        {
            hauteurIcone = 225;
        }
        else if (newWidth >= 1250)
        {
            hauteurIcone = 225;
        }
        else if (newWidth >= 1100)
        {
            hauteurIcone = 200;
        }
        else
        {
            hauteurIcone = 180;
        }
    }

    /// <summary>
    /// Reports this header as ComponentPriority.Highest through IUIComponent.
    /// </summary>
    public ComponentPriority Priority
    {
        get
        {
            return ComponentPriority.Highest;
        }
    }

    /// <summary>
    /// Clears every top-level selection, marks the chosen button, and rebuilds the sub-menu row.
    /// The sender is either the clicked ExtendedButton or a Tuple&lt;ExtendedButton, string,
    /// int&gt; from MettreLeFocusSurLeSousMenuCorrespondant. A tuple also supplies a function name
    /// and tag that AfficherSousMenu uses to highlight one sub-menu entry. Any other sender selects
    /// nothing, so AfficherSousMenu finds no selected button and only clears the sub-menus.
    /// </summary>
    private void PasserMenuActif(RectTransform rectTransform, object sender, object tagParameter)
    {
        this.SetAllMenusInactive();

        var nomFonction = string.Empty;
        var tag = 0;

        if (sender != null && sender is ExtendedButton)
        {
            var extendedButton = (ExtendedButton)sender;
            extendedButton.IsSelected = true;

            // The name and tag are read from the button only when its Tag has the three-item tuple
            // shape. The buttons built by AjouterUnBouton carry other tag shapes, so a plain click
            // passes an empty name and 0.
            if (extendedButton.Tag is Tuple<ExtendedButton, string, int>)
            {
                var param = (Tuple<ExtendedButton, string, int>)extendedButton.Tag;
                nomFonction = param.Item2;
                tag = param.Item3;
            }
        }
        else if (sender != null && sender is Tuple<ExtendedButton, string, int>)
        {
            var param = (Tuple<ExtendedButton, string, int>)sender;
            param.Item1.IsSelected = true;
            nomFonction = param.Item2;
            tag = param.Item3;
        }

        // Runs even when nothing was selected, which just empties the sub-menu row.
        AfficherSousMenu(nomFonction, tag);
    }

    /// <summary>
    /// Returns the sibling index of the first selected top-level button, or -1 when none is
    /// selected. The index is later used with Buttons.transform.GetChild, so it stays valid only
    /// while the row is not rebuilt in between.
    /// </summary>
    private int GetActualButton()
    {
        var index = -1;
        foreach (Transform child in Buttons.transform)
        {
            var extendedButton = child.GetComponent<ExtendedButton>();

            if (extendedButton.IsSelected)
            {
                return child.GetSiblingIndex();
            }
        }

        return index;
    }

    /// <summary>
    /// Empties the sub-menu row, then acts on the selected top button's tag. A (callback, name)
    /// tuple runs the callback with the button passed as its tag. A TagButtonMenu list gets one
    /// sub-menu button per entry, in list order. An entry is highlighted when both its callback
    /// method name equals fonction and its Value converts to tag. An empty fonction highlights
    /// nothing. Errors are logged, not thrown.
    /// </summary>
    public void AfficherSousMenu(string fonction = "", int tag = 0)
    {
        try
        {
            ClearSubMenus();

            var index = GetActualButton();

            if (index > -1)
            {
                ExtendedButton button = Buttons.transform.GetChild(index).GetComponent<ExtendedButton>();

                if (button.Tag is Tuple<ClickEventHyperlink, string>)
                {
                    ((Tuple<ClickEventHyperlink, string>)button.Tag).Item1(null, null, button);
                }
                else if (button.Tag is List<TagButtonMenu>)
                {
                    var liste = (List<TagButtonMenu>)button.Tag;
                    for (int i = 0; i < liste.Count; i++)
                    {
                        ExtendedButton grid = Instantiate<ExtendedButton>(subMenuTemplate);

                        grid.name = "grid" + i;
                        grid.SetText(liste[i].Text, false);
                        grid.transform.SetParent(SubMenus.transform);
                        // Each sub-menu button keeps its callback together with (method name,
                        // Value as int). SubMenuClick unpacks this exact
                        // Tuple<ClickEventHyperlink, Tuple<string, int>> shape, so the two must
                        // change together.
                        grid.Tag = new Tuple<ClickEventHyperlink, Tuple<string, int>>(liste[i].Function, new Tuple<string, int>(liste[i].Function.Method.Name.ToString(), Convert.ToInt32(liste[i].Value)));
                        if (fonction.Length > 0 && fonction == liste[i].Function.Method.Name.ToString() && tag == Convert.ToInt32(liste[i].Value))
                        {
                            grid.IsSelected = true;
                        }
                        ClickEventHyperlink func = liste[i].Function;
                        // All sub-menu clicks go through SubMenuClick, which reads the callback
                        // from the tag stored above.
                        grid.LeftClick = new ClickEventHyperlink(SubMenuClick);

                        // Right padding depends on the screen width when the button is built. A
                        // later resolution change does not update buttons that already exist.
                        SetMarginsSubMenu(grid);

                        grid.gameObject.SetActive(true);
                    }
                }
            }

            // Looks for ExtendedGrid on this header's own object, not on SubMenus. When there is
            // none, no re-layout is asked for.
            ExtendedGrid parent = GetComponent<ExtendedGrid>();
            if (parent != null)
            {
                parent.SetDirty();
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("AfficherSousMenu"));
        }
    }

    /// <summary>
    /// Sets right padding by the current Screen.width: below 1100 gives 8, below 1300 gives 15,
    /// below 1500 gives 20, and anything else gives 30. For example, a 1280-pixel-wide screen gives
    /// 15, and exactly 1500 gives 30.
    /// </summary>
    private void SetMarginsSubMenu(ExtendedButton grid)
    {
        float width_ = Screen.width;
        VerticalLayoutGroup vlg = grid.GetComponent<VerticalLayoutGroup>();

        if (width_ < 1100)
        {
            vlg.padding.right = 8;
        }
        else if (width_ < 1300)
        {
            vlg.padding.right = 15;
        }
        else if (width_ < 1500)
        {
            vlg.padding.right = 20;
        }
        else
        {
            vlg.padding.right = 30;
        }
    }

    /// <summary>
    /// Rebuilds the play-time top row from the saved game's club and national team ids, where 0
    /// means none. The buttons are added in order: manager, club (if any), national team (if any),
    /// then world. Setting maj_background also changes the background: 0 with no team, the club id
    /// when there is a club, otherwise the national id. It ends with no top button selected, so the
    /// sub-menu row stays empty until the player clicks one.
    /// </summary>
    public void ActiverMenusSelonEquipe(bool maj_background = false)
    {
        try
        {
            var actual_id_club = Partie_Memoire.Equipe_id;
            var actual_id_national = Partie_Memoire.EquipeNationaleId;

            ClearButtons();
            ClearSubMenus();

            // DIALOGUE

            var liste_manager = new List<TagButtonMenu>();
            liste_manager.Add(new TagButtonMenu(Localisation.GetStringFromResources("SOUS_MENU_NEWS"), new ClickEventHyperlink(GameController.This.DisplayMessaging), 0));
            liste_manager.Add(new TagButtonMenu(Localisation.GetStringFromResources("SOUS_MENU_SYSTEME"), new ClickEventHyperlink(GameController.This.afficher_systeme), 0));
            liste_manager.Add(new TagButtonMenu(Localisation.GetStringFromResources("LISTE_SELECTION"), new ClickEventHyperlink(GameController.This.afficher_joueurs_suivis), 0));
            liste_manager.Add(new TagButtonMenu(Localisation.GetStringFromResources("POSTULATIONS_TITRE_BOUTON"), new ClickEventHyperlink(GameController.This.afficher_rechercher_club), 0));
            // The satisfaction entry shows only while the coach manages at least one team.
            if (actual_id_club > 0 || actual_id_national > 0)
            {
                liste_manager.Add(new TagButtonMenu(Localisation.GetStringFromResources("MENU_SATISFACTION"), new ClickEventHyperlink(GameController.This.afficher_satisfaction), 0));
            }
            // The coach's own entry passes Coach_id as its value, which the detail callback
            // receives. The other manager entries pass 0.
            liste_manager.Add(new TagButtonMenu(Coachs_SVC.RechercherCoachParId(Partie_Memoire.Coach_id).NomComplet, new ClickEventHyperlink(GameController.This.afficher_coach_detail_Hyperlink), Partie_Memoire.Coach_id));
            this.AjouterUnBouton(Localisation.GetStringFromResources("BOUTON_LIEN_MANAGER"), liste_manager);

            if (actual_id_club == 0 && actual_id_national == 0)
            {
                if (maj_background)
                {
                    gameController.SetBackgroundImage(0);
                }
            }
            else
            {
                if (actual_id_club > 0)
                {
                    var equipe_club = EquipesClubs_SVC.RechercherEquipeParId(actual_id_club);

                    // The returned suffix is appended to the "EQUIPE_DETAIL_JOUEUR" resource key,
                    // so a different localized string is looked up for each Sexe value of the
                    // team.
                    var mf_extension = Design_SVC.RechercherStringSexe(equipe_club.Sexe);


                    var listeMenus_club = new List<TagButtonMenu>();
                    listeMenus_club.Add(new TagButtonMenu(Localisation.GetStringFromResources("EQUIPE_DETAIL_JOUEUR" + mf_extension), new ClickEventHyperlink(GameController.This.afficher_joueurs_equipe), equipe_club.IdEquipe));
                    listeMenus_club.Add(new TagButtonMenu(Localisation.GetStringFromResources("SOUS_MENU_FORMATION"), new ClickEventHyperlink(GameController.This.afficher_tactiques), equipe_club.IdEquipe));
                    listeMenus_club.Add(new TagButtonMenu(Localisation.GetStringFromResources("SOUS_MENU_TRAIN"), new ClickEventHyperlink(GameController.This.afficher_entrainement), equipe_club.IdEquipe));
                    listeMenus_club.Add(new TagButtonMenu(Localisation.GetStringFromResources("SOUS_MENU_CALENDRIER"), new ClickEventHyperlink(GameController.This.afficher_calendrier), equipe_club.IdEquipe));
                    // The trade entry is added only for clubs whose ChampionnatId equals
                    // Competitions_CONSTANTES.ID_NBA.
                    if (equipe_club.ChampionnatId == Competitions_CONSTANTES.ID_NBA)
                    {
                        listeMenus_club.Add(new TagButtonMenu(Localisation.GetStringFromResources("TRADE_MENU"), new ClickEventHyperlink(GameController.This.afficher_trade), 0));
                    }
                    listeMenus_club.Add(new TagButtonMenu(Localisation.GetStringFromResources("SOUS_MENU_FINANCE"), new ClickEventHyperlink(GameController.This.afficher_finances), equipe_club.IdEquipe));
                    listeMenus_club.Add(new TagButtonMenu(Localisation.GetStringFromResources("SOUS_MENU_INFRA"), new ClickEventHyperlink(GameController.This.afficher_infrastructures), equipe_club.IdEquipe));
                    listeMenus_club.Add(new TagButtonMenu(Localisation.GetStringFromResources("SOUS_MENU_STAFF"), new ClickEventHyperlink(GameController.This.afficher_staff), equipe_club.IdEquipe));
                    listeMenus_club.Add(new TagButtonMenu(Localisation.GetStringFromResources("SCOUT_MENU_TITRE"), new ClickEventHyperlink(GameController.This.afficher_reperage), equipe_club.IdEquipe));
                    listeMenus_club.Add(new TagButtonMenu(Localisation.GetStringFromResources("RECRUTEMENT_TITRE"), new ClickEventHyperlink(GameController.This.afficher_page_transfert), equipe_club.IdEquipe));


                    // Names longer than 20 characters fall back to AbrevNom to keep the button
                    // short. A 21-character NomCourtEquipe shows its abbreviation; a 20-character
                    // one shows in full.
                    this.AjouterUnBouton(equipe_club.NomCourtEquipe.Length > 20 ? equipe_club.AbrevNom : equipe_club.NomCourtEquipe, listeMenus_club);

                    if (maj_background)
                    {
                        gameController.SetBackgroundImage(actual_id_club);
                    }
                }

                if (actual_id_national > 0)
                {

                    var equipe_nationale = EquipesNationales_SVC.RechercherEquipeNationaleParId(actual_id_national);

                    var mf_extension = Design_SVC.RechercherStringSexe(equipe_nationale.Sexe);


                    var liste = new List<TagButtonMenu>();
                    liste.Add(new TagButtonMenu(Localisation.GetStringFromResources("EQUIPE_DETAIL_JOUEUR" + mf_extension), new ClickEventHyperlink(GameController.This.afficher_joueurs_equipe), equipe_nationale.IdEquipe));
                    liste.Add(new TagButtonMenu(Localisation.GetStringFromResources("SOUS_MENU_FORMATION"), new ClickEventHyperlink(GameController.This.afficher_tactiques), equipe_nationale.IdEquipe));
                    liste.Add(new TagButtonMenu(Localisation.GetStringFromResources("SOUS_MENU_TRAIN"), new ClickEventHyperlink(GameController.This.afficher_entrainement), equipe_nationale.IdEquipe));
                    liste.Add(new TagButtonMenu(Localisation.GetStringFromResources("SOUS_MENU_CALENDRIER"), new ClickEventHyperlink(GameController.This.afficher_calendrier), equipe_nationale.IdEquipe));
                    liste.Add(new TagButtonMenu(Localisation.GetStringFromResources("EQUIPE_NATIONALE_SELECTIONNABLES"), new ClickEventHyperlink(GameController.This.afficher_selectionnables), equipe_nationale.IdEquipe));
                    this.AjouterUnBouton(equipe_nationale.NomCourtEquipe.Length > 20 ? equipe_nationale.AbrevNom : equipe_nationale.NomCourtEquipe, liste);

                    // The club background wins when the coach has both teams. The national team's
                    // background is used only when there is no club.
                    if (maj_background && actual_id_club == 0)
                    {
                        gameController.SetBackgroundImage(actual_id_national);
                    }
                }
            }

            // MONDE

            var liste_monde = new List<TagButtonMenu>();
            liste_monde.Add(new TagButtonMenu(Localisation.GetStringFromResources("SOUS_MENU_PROSPECTS"), new ClickEventHyperlink(GameController.This.afficher_prospects), 0));
            liste_monde.Add(new TagButtonMenu(Localisation.GetStringFromResources("COMPETITION_LISTE"), new ClickEventHyperlink(GameController.This.afficher_competitions), 0));
            liste_monde.Add(new TagButtonMenu(Localisation.GetStringFromResources("SOUS_MENU_RECHERCHE"), new ClickEventHyperlink(GameController.This.afficher_recherche), 0));
            this.AjouterUnBouton(Localisation.GetStringFromResources("BOUTON_LIEN_MONDE"), liste_monde);

            // Deselects all top buttons so the newly built row starts with nothing highlighted.
            this.EnleverLeFocusSurLeMenuPrincipal();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("ActiverMenusSelonEquipe"));
        }
    }

    /// <summary>
    /// Fires only when the "Submit" input was pressed this frame. Leaving the box any other way
    /// does not start a search, and an empty box is ignored. The text is read from the textbox
    /// itself rather than from value.
    /// </summary>
    public void endEdit(string value)
    {
        if (Input.GetButtonDown("Submit"))
        {
            var search = searchBar.textbox.text;

            if (search.Length > 0)
            {
                GameController.This.DisplaySearch(searchBar.transform as RectTransform, searchBar.GetComponent<TextboxController>(), search);
            }
        }
    }

    public void OnValueChanged(string value)
    {
    }

    /// <summary>
    /// Unpacks the tag built in AfficherSousMenu and sends a page-change metric named after the
    /// callback method before running it. The callback gets the inner (name, value) tuple as its
    /// tag. A null tag is skipped by the null check. A tag of another type makes the cast throw,
    /// and that error is logged.
    /// </summary>
    public void SubMenuClick(RectTransform rectTransform, object controller, object tag)
    {
        try
        {
            var param = (Tuple<ClickEventHyperlink, Tuple<string, int>>)tag;

            if(param != null && param.Item1 != null)
            {
                var name = param.Item1.Method.Name.ToString();
                Metrics_SVC.EnvoyerUneMetricSurUnChangementDePageManuel(name);
                param.Item1(rectTransform, controller,param.Item2);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("SubMenuClick"));
        }
    }

    /// <summary>
    /// Leaves exactly one sub-menu highlighted, or none when subMenu is null.
    /// </summary>
    private void PasserSousMenuActif(ExtendedButton subMenu)
    {
        this.SetAllSubMenusInactive();

        if (subMenu != null)
        {
            subMenu.IsSelected = true;
        }
    }

    public void SetAllMenusInactive()
    {
        try
        {
            // A child without an ExtendedButton throws here. The error is logged and the remaining
            // children keep their state.
            foreach (Transform child in Buttons.transform)
            {
                child.GetComponent<ExtendedButton>().IsSelected = false;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("SetAllMenusInactive"));
        }

    }

    public void SetAllSubMenusInactive()
    {
        try
        {
            foreach (Transform child in SubMenus.transform)
            {
                child.GetComponent<ExtendedButton>().IsSelected = false;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("SetAllSubMenusInactive"));
        }
    }

    public void EnleverLeFocusSurLeMenuPrincipal()
    {
        this.SetAllMenusInactive();
    }

    /// <summary>
    /// Highlights the sub-menu entry whose callback method is named nom_fonction. The first pass
    /// also requires its value to equal tag; the second pass accepts any value. Each pass first
    /// searches the currently selected top button. If that fails, it deselects the top row and
    /// searches every top button in order. On a match it selects that button through
    /// PasserMenuActif, which rebuilds the sub-menus. The search stops at the first match.
    /// </summary>
    public void MettreLeFocusSurLeSousMenuCorrespondant(string nom_fonction, int tag)
    {
        try
        {
            this.SetAllSubMenusInactive();

            bool trouve = false;

            // Read once before both passes. It still refers to the button selected on entry during
            // the second pass, even though a failed first pass cleared the selection.
            var index = GetActualButton();
            for (int i = 0; i < 2 && !trouve; i++)
            {

                if (index > -1)
                {
                    ExtendedButton button = Buttons.transform.GetChild(index).GetComponent<ExtendedButton>();

                    if (button.Tag is List<TagButtonMenu>)
                    {
                        var liste = (List<TagButtonMenu>)button.Tag;

                        var sous_menu = i == 0 ? liste.FindIndex(u => u.Function.GetMethodInfo().Name == nom_fonction && Convert.ToInt32(u.Value) == tag) : liste.FindIndex(u => u.Function.GetMethodInfo().Name == nom_fonction);
                        if (sous_menu > -1)
                        {
                            trouve = true;
                            // Picks the sub-menu child at the entry's list position, which relies
                            // on AfficherSousMenu having built the children in list order.
                            SubMenus.transform.GetChild(sous_menu).GetComponent<ExtendedButton>().IsSelected = true;
                            break;
                        }
                    }
                }

                if (!trouve)
                {
                    EnleverLeFocusSurLeMenuPrincipal();

                    foreach (Transform child in Buttons.transform)
                    {
                        var button = child.GetComponent<ExtendedButton>();
                        if (button.Tag is List<TagButtonMenu>)
                        {
                            var liste = (List<TagButtonMenu>)button.Tag;

                            var sous_menu = (i == 0) ? liste.FindIndex(u => u.Function.GetMethodInfo().Name == nom_fonction && Convert.ToInt32(u.Value) == tag) : liste.FindIndex(u => u.Function.GetMethodInfo().Name == nom_fonction);
                            if (sous_menu > -1)
                            {
                                // Passing a tuple as the sender lets PasserMenuActif select this
                                // button and forward the name and tag. The rebuilt sub-menu row
                                // then highlights the entry whose name and value both match.
                                PasserMenuActif(null, new Tuple<ExtendedButton, string, int>(button, nom_fonction, tag), null);

                                trouve = true;

                                break;
                            }
                        }
                    }
                }
            }

        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("MettreLeFocusSurLeSousMenuCorrespondant"));
        }
    }

    /// <summary>
    /// Click handler for the back button. It goes back only when the button is enabled, no
    /// background popup is active in the hierarchy, and no match simulation is running.
    /// </summary>
    public void Page_retour(RectTransform transform, object controller, object tag)
    {
        if (ButtonPrevious.IsEnabled && !GameController.This.BackgroundPopup.gameObject.activeInHierarchy && GameController.This.InGameUI.MatchSimulation == null)
        {
            Page_retour();
        }

    }

    /// <summary>
    /// Steps back through the page history, skipping pages whose control no longer has an IPageBPM
    /// component or says it can no longer be shown. Each skipped page has its UserControlAssocie
    /// cleared before the next earlier page is fetched. A page with no control ends the loop and is
    /// displayed as it is. Does nothing in the main menu, and logs any error.
    /// </summary>
    public void Page_retour()
    {
        if (this._state == GameState.MainMenu) return;

        try
        {
            var page_ = PageMemory_Services.GetPagePrecedente();

            var test = false;
            while (page_.UserControlAssocie != null && !test)
            {
                var c = page_.UserControlAssocie.GetComponent<LibMETIER.IHM.IPageBPM>();
                if (c == null || !c.CanStillBeDisplayed())
                {
                    page_.UserControlAssocie = null;
                    page_ = PageMemory_Services.GetPagePrecedente();
                }
                else
                {
                    test = true;
                }
            }
            
            GameController.This.DisplayPageMemory(page_);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("Page_retour"));
        }
    }

    /// <summary>
    /// Click handler for the forward button, with the same enabled, popup and match-simulation
    /// checks as Page_retour.
    /// </summary>
    public void Page_suivant(RectTransform transform, object controller, object tag)
    {
        if (this.ButtonNext.IsEnabled && !GameController.This.BackgroundPopup.gameObject.activeInHierarchy && GameController.This.InGameUI.MatchSimulation == null)
        {
            Page_suivant();
        }
    }

    /// <summary>
    /// Mirror of Page_retour that walks forward with GetPageSuivante. It skips and clears pages
    /// whose control can no longer be shown, then displays the first one that can.
    /// </summary>
    public void Page_suivant()
    {
        if (this._state == GameState.MainMenu) return;

        try
        {
            var page_ = PageMemory_Services.GetPageSuivante();

            var test = false;
            while (page_.UserControlAssocie != null && !test)
            {
                var c = page_.UserControlAssocie.GetComponent<LibMETIER.IHM.IPageBPM>();
                if (c == null || !c.CanStillBeDisplayed())
                {
                    page_.UserControlAssocie = null;
                    page_ = PageMemory_Services.GetPageSuivante();
                }
                else
                {
                    test = true;
                }
            }
            
            GameController.This.DisplayPageMemory(page_);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("Page_suivant"));
        }
    }

    /// <summary>
    /// Sets the long-simulation flag to false before asking the game controller to advance one day.
    /// </summary>
    public void ButtonNextDayClick()
    {
        Simulations_MEMOIRE.IS_SIMULATION_LONGUE = false;

        GameController.This.jour_suivant_Click2();
    }

    public void CacherMenuCalendrier()
    {
        try
        {
            bouton_date.Hide();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("CacherMenuCalendrier"));
        }
    }

    /// <summary>
    /// Builds a short date label from the culture's long date pattern. Full day and month names
    /// become abbreviations, and a lone day number gets two digits. The word boundaries keep the
    /// "d" rule from touching "dd", "ddd" or "dddd". For example, "dddd, MMMM d, yyyy" becomes
    /// "ddd, MMM dd, yyyy". The formatted text is then upper-cased in the same culture.
    /// </summary>
    public void SetDate(DateTime date)
    {
        var matches = new[]
        {
            string.Format(@"\b{0}\b", "dddd"),
            string.Format(@"\b{0}\b", "MMMM"),
            string.Format(@"\b{0}\b", "d")
        };
        var replacements = new[]
        {
           "ddd",
           "MMM",
           "dd"
        };
        var format1 = Localisation.CurrentCulture.DateTimeFormat.LongDatePattern.ToString();

        // Order matters: "dddd" is shortened to "ddd" first. Because "ddd" has no word boundary
        // inside it, the later "d" rule leaves it alone.
        for (int j = 0; j < matches.Length; j++)
        {
            format1 = Regex.Replace(format1, matches[j], replacements[j]);
        }

        bouton_date.Text = date.ToString(format1, Localisation.CurrentCulture).ToUpper();
    }

    /// <summary>
    /// Refills the settings drop-down for the given state. The main menu gets three entries. InGame
    /// and PauseMenu share the same five. Any other state leaves the drop-down empty.
    /// </summary>
    public void SetupOptions(GameState state)
    {
        ButtonSettings.ClearItems();

        var comboBoxOption = new List<ComboBox.OptionData>();
        switch (state)
        {
            case GameState.MainMenu:
                comboBoxOption.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTION_MENU_SETTINGS_GAME"), null, null, new ClickEventHyperlink(GameController.This.afficher_option_jeu)));
                comboBoxOption.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("QUIT"), null, null, new ClickEventHyperlink(GameController.This.QuitGame)));
                comboBoxOption.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("MENU_MODDING"), null, null, new ClickEventHyperlink(GameController.This.afficher_modding)));
                break;
                case GameState.InGame:
                case GameState.PauseMenu:
                comboBoxOption.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTION_MENU_SETTINGS_GAME"), null, null, new ClickEventHyperlink(GameController.This.afficher_option_jeu)));
                comboBoxOption.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("QUIT"), null, null, new ClickEventHyperlink(GameController.This.QuitGame)));
                comboBoxOption.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("RETOUR_MENU"), null, null, new ClickEventHyperlink(GameController.This.BackMainMenu)));
                comboBoxOption.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("SAVE"), null, null, new ClickEventHyperlink(GameController.This.SaveCareer)));
                comboBoxOption.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("OPTION_MENU_SETTINGS_CURRENTGAME"), null, null, new ClickEventHyperlink(GameController.This.afficher_option_partie)));
                break;
        }

        // Entries are sorted by their localized text, so their order changes with the language.
        ButtonSettings.AddItems(comboBoxOption.OrderBy(u => u.text).ToList());
    }

    /// <summary>
    /// Fills the help drop-down with four entries. The tutorial re-show entry carries tag 15, which
    /// EnleverOuMettreLeLienPourReAfficherLesTutos uses to find it again.
    /// </summary>
    public void SetupHelp()
    {
        ButtonHelp.ClearItems();

        var comboBoxOption = new List<ComboBox.OptionData>();
        comboBoxOption.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("MANUAL_ONLINE_NAME"), null, null, new ClickEventHyperlink(GameController.This.afficher_manual)));
        comboBoxOption.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("TUTORIEL"), null, null, new ClickEventHyperlink(GameController.This.afficher_tutoriel_basketball)));
        comboBoxOption.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("TUTORIELS_AFFICHER_ENCORE"), null, 15, new ClickEventHyperlink(this.activer_tutos)));
        comboBoxOption.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("CREDITS_TITRE"), null, null, new ClickEventHyperlink(GameController.This.afficher_credits)));
        ButtonHelp.AddItems(comboBoxOption);
    }

    /// <summary>
    /// Runs when the help drop-down opens, so the tutorial re-show entry matches the page shown at
    /// that moment.
    /// </summary>
    public void OnComboboxHelpOpening(ComboBox comboBox)
    {
        this.EnleverOuMettreLeLienPourReAfficherLesTutos();
    }

    /// <summary>
    /// Shows the tag-15 "show tutorials again" entry only when the current page has tutorials. If
    /// the page has none, the entry is removed; if only the last tag-15 entry found is removed when
    /// there are several. If the page has tutorials and no tag-15 entry exists, one is added.
    /// Errors are logged.
    /// </summary>
    private void EnleverOuMettreLeLienPourReAfficherLesTutos()
    {
        try
        {
            bool tuto = false;
            bool tuto_present = false;

            var ui = GameController.This.RechercherLeNomDuControleActuellementAffiche();
            var liste_tuto = Tutoriels_SVC.RechercherTousLesTutorielsDeLaPage(ui);
            if (liste_tuto.Count > 0)
            {
                tuto = true;
            }

            int index_to_removeAt = -1;
            for (int i = 0; i < ButtonHelp.options.Count; i++)
            {
                ComboBox.OptionData item = ButtonHelp.options[i];

                // Convert.ToInt32 turns a null Tag into 0, so entries without a tag never count as
                // the tutorial entry.
                if (Convert.ToInt32(item.Tag) == 15)
                {
                    tuto_present = true;
                    if (!tuto)
                    {
                        index_to_removeAt = i;
                    }
                }
            }

            if (index_to_removeAt > -1)
            {
                ButtonHelp.options.RemoveAt(index_to_removeAt);
            }

            if (tuto && !tuto_present)
            {
                List<ComboBox.OptionData> copyCombobox = ButtonHelp.options;

                ButtonHelp.ClearItems();
                // Adds the re-show entry straight into options after clearing, then passes
                // copyCombobox to AddItems.
                ButtonHelp.options.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("TUTORIELS_AFFICHER_ENCORE"), null, 15, new ClickEventHyperlink(activer_tutos)));
                ButtonHelp.AddItems(copyCombobox);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("EnleverOuMettreLeLienPourReAfficherLesTutos"));
        }
    }

    /// <summary>
    /// Help-menu callback that shows the tutorials of the current page. Its arguments are ignored.
    /// </summary>
    private void activer_tutos(RectTransform rectTransform, object controller, object tag)
    {
        GameController.This.AfficherLesTutorielsDUnePage();
    }

    /// <summary>
    /// Only clears the paused flag. It does not start or resume the audio source.
    /// </summary>
    public void Play()
    {
        Music._isPaused = false;
    }

    /// <summary>
    /// Toggles playback. When paused it resumes the source and shows the pause icon. Otherwise it
    /// pauses the source and shows the play icon. The flag is flipped last, so the branch reads the
    /// state from before the click.
    /// </summary>
    public void PauseMusic()
    {
        if (Music._isPaused)
        {
            Music.source.UnPause();
            Music.imagePlayPauseButton.texture = GameController.This.Sprites.PauseMusicButton.texture;
        }
        else
        {
            Music.source.Pause();
            Music.imagePlayPauseButton.texture = GameController.This.Sprites.PlayMusicButton.texture;
        }

        Music._isPaused = !Music._isPaused;
    }

    /// <summary>
    /// Waits as long as the current clip lasts, then moves to the next track. Playback starts again
    /// and the pause icon is shown only if the player has not paused in the meantime.
    /// </summary>
    IEnumerator waitAudio()
    {
        yield return new WaitForSeconds(this.Music.sounds[Music._currentMusic].clip.length);

        // loop music
        this.NextMusic();

        if (!this.Music._isPaused)
        {
            this.Music.source.Play();
            this.Music.imagePlayPauseButton.texture = GameController.This.Sprites.PauseMusicButton.texture;
        }
    }

    public void NextMusic()
    {
        // Wraps around the playlist: with 3 sounds, index 2 goes to (2 + 1) % 3 = 0.
        Music._currentMusic = (Music._currentMusic + 1) % Music.sounds.Length;
        Music.source.clip = Music.sounds[Music._currentMusic].clip;
        DisplayCurrentMusic();
    }

    public void PreviousMusic()
    {
        // Wraps backwards: from index 0 it moves to the last sound, sounds.Length - 1.
        Music._currentMusic = Music._currentMusic - 1;
        if (Music._currentMusic < 0)
        {
            Music._currentMusic = Music.sounds.Length - 1;
        }
        Music.source.clip = Music.sounds[Music._currentMusic].clip;
        DisplayCurrentMusic();
    }

    private void DisplayCurrentMusic()
    {
        // Shows the name of the entry at _currentMusic, so call it after the index changes.
        Music.textMusic.Text = Music.sounds[Music._currentMusic].name;
    }
}
