/*
 * Drives the central page area of the game. Each display method instantiates a page prefab through
 * AfficherPage, which records the page in the PageMemory history and shows the left panels for the
 * player, team, competition or coach involved; the caller then runs the page's Init, Update or
 * Remplir. DisplayPageMemory replays a history entry by calling its stored method again while
 * _memoireAReafficher is set, so the existing entry is reused instead of a new one being added.
 * Tags from links, header submenus or list options are turned into ids by Id, Valeur and IdEquipe.
 * Hover bubbles and the right-click menu are also shown and hidden here, and every page change
 * closes both.
 */
using System;
using System.Collections.Generic;
using LibMEMOIRE.Partie;
using LibMETIER.Geographie;
using LibMETIER.IHM;
using LibMETIER.Objectifs;
using LibMETIER.Competitions.NBA;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Joueurs;
using LibSVC.Tutoriels;
using UnityEngine;

// Pages du centre (afficher_*, Display*), leur historique, volets de gauche, bulles d'aide et menus du clic droit.
public partial class GameController
{
    public GameObject Background;
    /// <summary>
    /// Hover bubbles and the right-click menu. Each is shown by moving it to the hovered element
    /// and activating it, and hidden by deactivating it.
    /// </summary>
    public Tooltip tooltip;
    public PlayerTooltipController PlayerTooltip;
    public TeamTooltipController TeamTooltip;
    public CoachTooltipController CoachTooltip;
    public CompetitionTooltipController CompetitionTooltip;
    public MatchTooltipController MatchTooltip;
    public TooltipOverCountryController CountryTooltip;
    public GameObject RightClickMenu;

    /// <summary>
    /// History entry of the page on screen; its state is saved just before the page is replaced. It
    /// is null for pages opened without a method to replay.
    /// </summary>
    private PageMemory _memoireActuelle;
    /// <summary>
    /// Non-null only while DisplayPageMemory replays an entry. This tells AfficherPage to reuse
    /// that entry rather than add a new one.
    /// </summary>
    private PageMemory _memoireAReafficher;

    #region Historique des pages

    // Remplace la page du centre par une copie du prefab et la garde dans l'historique (sauf au retour arrière).
    private T AfficherPage<T>(GameObject prefab, ClickEventHyperlink fonction, object tag, int idJoueur = 0, int idEquipe = 0, int idCompetition = 0, int idCoach = 0) where T : Component
    {
        // The menu and the bubbles point at elements of the outgoing page, so they are closed
        // first.
        HideRightClick();
        CacherBullesTooltip();
        // The state has to be read from the outgoing page while it still exists, so this save
        // comes before Destroy.
        _memoireActuelle?.SaveUCState();
        if (_pageActuelle != null)
        {
            // The shared world map, which the pages showing it move into themselves, goes back to GameController first.
            if (MapWorld.transform.IsChildOf(_pageActuelle.transform)) { MapWorld.transform.SetParent(transform, false); MapWorld.gameObject.SetActive(false); }
            // Unity defers Destroy to the end of the frame, so the old and new pages briefly exist
            // side by side.
            Destroy(_pageActuelle);
        }

        // The copy goes into grid_centre and keeps its local layout, because worldPositionStays is
        // false.
        _pageActuelle = Instantiate(prefab, grid_centre.transform, false);
        _pageActuelle.SetActive(true);
        // On a replay, the stored entry is linked to the new page object. Otherwise, an entry is
        // added only when there is a method to replay. Pages opened with a null method, such as
        // team choice or team creation, leave _memoireActuelle null, so the next page change saves
        // no state for them.
        _memoireActuelle = _memoireAReafficher;
        if (_memoireActuelle != null)
        {
            _memoireActuelle.UserControlAssocie = _pageActuelle;
        }
        else if (fonction != null)
        {
            // The entry keeps the method, its name, the id read from the tag, the raw tag and the
            // panel ids, so DisplayPageMemory can call the same method again with the same tag.
            _memoireActuelle = new PageMemory(fonction, fonction.Method.Name, Id(tag), tag, _pageActuelle, idJoueur, idEquipe, idCompetition, idCoach);
            PageMemory_Services.AddPageMemory(_memoireActuelle);
        }
        // The arrow states are read after the entry has been added, so they reflect the updated
        // history.
        header.ButtonPrevious.IsEnabled = PageMemory_Services.IsFlecheBackEnabled();
        header.ButtonNext.IsEnabled = PageMemory_Services.IsFlecheNextEnabled();
        // Without a method, the header keeps its previous focus. Otherwise, the focus gets the
        // method name and the tag id; for example, a submenu tag whose Item2 is 5 gives 5.
        if (fonction != null)
        {
            header.MettreLeFocusSurLeSousMenuCorrespondant(fonction.Method.Name, Id(tag));
        }

        T page = _pageActuelle.GetComponent<T>();
        // Callers pass only the id that matches the page. The others stay 0 and hide their panels.
        AfficherLesVolets(idJoueur, idEquipe, idCompetition, idCoach);
        // Only visible panels can highlight a button, so the panels are shown before this call.
        SelectionnerLeBoutonDuVolet(page as MonoBehaviour);
        // Tutorials are shown only during a game, and only for pages that implement IPageBPM.
        if (_enPartie && page is IPageBPM)
        {
            StartCoroutine(AfficherLesTutorielsApresInit(page));
        }
        return page;
    }

    // La page prend son nom à l'Init que l'appelant fait après AfficherPage : ses tutoriels attendent l'image suivante.
    private System.Collections.IEnumerator AfficherLesTutorielsApresInit(Component page)
    {
        yield return null;
        // If the page was destroyed during the waited frame, Unity's null check skips the
        // tutorials.
        if (page != null) Tutoriels.AfficherLesTutorielsDeLaPage(page.ToString());
    }

    public void DisplayPageMemory(PageMemory page)
    {
        // An entry without a method cannot be replayed, so it is ignored.
        if (page == null || page.Fonction == null) return;

        _memoireAReafficher = page;
        try
        {
            // The stored method rebuilds the page through AfficherPage, which sees
            // _memoireAReafficher and reuses this entry. The rect and controller arguments are
            // null here, so the method can rely only on the stored tag.
            page.Fonction(null, null, page.ObjetAssocie);
            // The saved state is applied after the method's own Init and Remplir, so it overrides
            // the freshly filled contents.
            if (page.UserControlState != null)
            {
                PageActuelle()?.RemplirBack(page.UserControlState);
            }
        }
        finally
        {
            // This is reset in finally so that, even if the replay throws, later navigation adds
            // new entries again.
            _memoireAReafficher = null;
        }
    }

    private IPageBPM PageActuelle()
    {
        // Null when no page is shown or when the page does not implement IPageBPM.
        return _pageActuelle != null ? _pageActuelle.GetComponent<IPageBPM>() : null;
    }

    public void RefreshPageDisplayed()
    {
        // La page des entraînements se remplit de ce qui est enregistré, comme à son ouverture (son Init lit l'entraînement de l'équipe).
        if (PageActuelle() is ManagingTrainingsController entrainements) entrainements.entrainement = LibSVC.Entrainements.Entrainement_SVC.RechercherEntrainementEquipe(entrainements.entrainement.IDEquipe);
        // Refills the page in place, without recreating it or touching the history.
        PageActuelle()?.Remplir();
    }

    public string RechercherLeNomDuControleActuellementAffiche()
    {
        IPageBPM page = PageActuelle();
        // The page's ToString serves as its name for tutorials; the name is empty when no page is
        // shown.
        return page != null ? page.ToString() : string.Empty;
    }

    public GameObject RechercherComponentParNom(string nom)
    {
        // Unity's GameObject.Find searches only active objects, by name, across the whole scene.
        return GameObject.Find(nom);
    }

    public void AfficherLesTutorielsDUnePage()
    {
        string page = RechercherLeNomDuControleActuellementAffiche();
        Tutoriels_SVC.ActiverLesTutorielsDeLaPage(page);
        Tutoriels.AfficherLesTutorielsDeLaPage(page);
    }

    // L'identifiant porté par le tag d'un lien, d'un sous-menu du bandeau (nom, valeur) ou d'une option de liste.
    private static int Id(object tag)
    {
        object valeur = Valeur(tag);
        // Examples: an option whose Tag is 42 gives 42; a submenu tuple (name, 7) gives 7; a boxed
        // byte 3 gives 3; a string, null or any other object gives 0. Convert.ToInt32 rounds a
        // double to the nearest integer and throws OverflowException outside the int range.
        return valeur is Tuple<string, int> menu ? menu.Item2 : valeur is IConvertible nombre && !(valeur is string) ? Convert.ToInt32(nombre) : 0;
    }

    private static object Valeur(object tag)
    {
        // Only one level of ComboBox.OptionData is unwrapped; any other tag is returned unchanged.
        return tag is ComboBox.OptionData option ? option.Tag : tag;
    }

    private static int IdEquipe(object tag)
    {
        // When the tag has no positive id, this falls back to the managed club, then to the
        // national team. For example, a null tag with Equipe_id 0 gives EquipeNationaleId.
        return Id(tag) > 0 ? Id(tag) : Partie_Memoire.Equipe_id > 0 ? Partie_Memoire.Equipe_id : Partie_Memoire.EquipeNationaleId;
    }

    #endregion

    #region Volets

    // Ce que montrent les volets : MAJ_TOUT les remplit à nouveau (RemplirLesVolets), leur Update ne le faisant qu'à un changement d'identifiant.
    private int[] _idsDesVolets = new int[4];

    public void AfficherLesVolets(int idJoueur, int idEquipe = 0, int idCompetition = 0, int idCoach = 0)
    {
        // A player id takes precedence over a team id. With idJoueur 12 and idEquipe 5, the team
        // slot becomes 0, so only the player panel shows.
        _idsDesVolets = new[] { idJoueur, idJoueur > 0 ? 0 : idEquipe, idCompetition, idCoach };
        // Each panel's Update runs even for id 0, after that panel has been hidden.
        AfficherVolet(LeftComponentPlayer, idJoueur, LeftComponentPlayer.Update);
        AfficherVolet(LeftComponentTeam, idJoueur > 0 ? 0 : idEquipe, LeftComponentTeam.Update);
        AfficherVolet(LeftComponentCompetition, idCompetition, LeftComponentCompetition.Update);
        AfficherVolet(LeftComponentCoach, idCoach, LeftComponentCoach.Update);
    }

    public void RemplirLesVolets()
    {
        // Uses the ids last given to AfficherLesVolets, in slot order player, team, competition,
        // coach.
        LeftComponentPlayer.Remplir(_idsDesVolets[0]);
        LeftComponentTeam.Remplir(_idsDesVolets[1]);
        LeftComponentCompetition.Remplir(_idsDesVolets[2]);
        LeftComponentCoach.Remplir(_idsDesVolets[3]);
    }

    private static void AfficherVolet(MonoBehaviour volet, int id, Action<int> remplir)
    {
        // The panel is hidden or shown before its refill, so the refill for id 0 runs on a hidden
        // panel.
        volet.gameObject.SetActive(id > 0);
        remplir(id);
    }

    private void SelectionnerLeBoutonDuVolet(MonoBehaviour page)
    {
        // Only visible panels are asked to highlight the button of the page on screen.
        if (page == null) return;
        if (LeftComponentPlayer.gameObject.activeSelf) LeftComponentPlayer.SelectionnerLeBoutonDeLaPageAffichee(page);
        if (LeftComponentTeam.gameObject.activeSelf) LeftComponentTeam.SelectionnerLeBoutonDeLaPageAffichee(page);
        if (LeftComponentCompetition.gameObject.activeSelf) LeftComponentCompetition.SelectionnerLeBoutonDeLaPageAffichee(page);
        if (LeftComponentCoach.gameObject.activeSelf) LeftComponentCoach.SelectionnerLeBoutonDeLaPageAffichee(page);
    }

    public bool IsPageJoueurDisplayedNow()
    {
        // True whenever the last call to AfficherLesVolets had a positive player id.
        return LeftComponentPlayer.gameObject.activeSelf;
    }

    public void UpdatePageJoueur(int idJoueur)
    {
        // Shows only the player panel and clears the other three, then refills the current page
        // without navigating. UpdatePageCoach and UpdatePageCompetition do the same for their own
        // panels.
        AfficherLesVolets(idJoueur);
        RefreshPageDisplayed();
    }

    public void UpdatePageCoach(int idCoach)
    {
        AfficherLesVolets(0, 0, 0, idCoach);
        RefreshPageDisplayed();
    }

    public void UpdatePageCompetition(int idCompetition)
    {
        AfficherLesVolets(0, 0, idCompetition);
        RefreshPageDisplayed();
    }

    #endregion

    #region Menu principal et nouvelle partie

    public void DisplayNewCareer(RectTransform rectTransform, object controller, object tag)
    {
        // Main-menu pages pass no panel ids, so all four panels are hidden.
        AfficherPage<NewCareerController>(Prefabs.NewCareer, DisplayNewCareer, tag).Remplir();
    }

    public void DisplayLoadCareer(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<LoadCareerScript>(Prefabs.LoadCareer, DisplayLoadCareer, tag).Remplir();
    }

    public void DisplayDataEditor(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<Assets.Prefabs.DataEditor.DataEditorController>(DataEditor, DisplayDataEditor, tag).Init();
    }

    public void Afficher_choix_equipe(int idEquipe)
    {
        // Opened with no method, so this page gets no history entry and cannot be reached with the
        // arrows.
        ChooseTeamController page = AfficherPage<ChooseTeamController>(Prefabs.ChooseTeam, null, null);
        page.Init(idEquipe);
        page.Remplir();
        PartieAvancement.CacherAvancement();
    }

    public void afficher_creation_equipe()
    {
        // As with team choice, there is no history entry, and the next page saves no state for
        // this one.
        CreateTeamController page = AfficherPage<CreateTeamController>(Prefabs.CreateTeam, null, null);
        page.Init();
        page.Remplir();
        PartieAvancement.CacherAvancement();
    }

    public void afficher_option_jeu(RectTransform rectTransform, object controller, object tag)
    {
        OptionsController page = AfficherPage<OptionsController>(Prefabs.Options, afficher_option_jeu, tag);
        page.Init();
        page.Remplir();
    }

    public void afficher_option_partie(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<OptionsCareerController>(Prefabs.OptionsCareer, afficher_option_partie, tag).Remplir();
    }

    public void afficher_modding(RectTransform rectTransform, object controller, object tag)
    {
        ModdingController page = AfficherPage<ModdingController>(Prefabs.Modding, afficher_modding, tag);
        page.Init();
        page.Remplir();
    }

    public void afficher_manual(RectTransform rectTransform, object controller, object tag)
    {
        ManualController page = AfficherPage<ManualController>(Prefabs.Manual, afficher_manual, tag);
        page.Init();
        page.Remplir();
    }

    public void afficher_credits(RectTransform rectTransform, object controller, object tag)
    {
        CreditsController page = AfficherPage<CreditsController>(Prefabs.Credits, afficher_credits, tag);
        page.Init();
        page.Remplir();
    }

    public void afficher_tutoriel_basketball(RectTransform rectTransform, object controller, object tag)
    {
        TutorielsBasketballController page = AfficherPage<TutorielsBasketballController>(Prefabs.TutorielsBasketball, afficher_tutoriel_basketball, tag);
        page.Init();
        page.Remplir();
    }

    #endregion

    #region Manager

    /// <summary>
    /// The default arguments let this be called directly as well as from a link.
    /// </summary>
    public void DisplayMessaging(RectTransform rectTransform = null, object controller = null, object tag = null)
    {
        AfficherPage<MessagingScript>(Messaging, DisplayMessaging, tag).Remplir();
    }

    public void DisplaySearch(RectTransform rectTransform, TextboxController textbox, string search)
    {
        // The lambda adapts the handler to the history signature; on a replay, the stored tag is
        // the search string and is cast back. Split(' ') keeps empty words: "a  b", with two
        // spaces, gives three entries.
        SearchController page = AfficherPage<SearchController>(Prefabs.Search, (r, c, t) => DisplaySearch(r, null, (string)t), search);
        page.init(search.Split(' '));
        page.Remplir();
    }

    public void afficher_recherche(RectTransform rectTransform, object controller, object tag)
    {
        SearchPlayerController page = AfficherPage<SearchPlayerController>(Prefabs.SearchPlayers, afficher_recherche, tag);
        page.Init();
        page.Remplir();
    }

    public void afficher_joueurs_suivis(RectTransform rectTransform, object controller, object tag)
    {
        // Uses the same prefab as afficher_recherche but with Init(0, true). Having its own method
        // lets the history and header reopen this variant.
        SearchPlayerController page = AfficherPage<SearchPlayerController>(Prefabs.SearchPlayers, afficher_joueurs_suivis, tag);
        page.Init(0, true);
        page.Remplir();
    }

    public void afficher_prospects(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<ProspectsController>(Prefabs.ProspectPages, afficher_prospects, tag).Remplir();
    }

    public void afficher_systeme(RectTransform rectTransform, object controller, object tag)
    {
        CreationPlayController page = AfficherPage<CreationPlayController>(Prefabs.CreationPlay, afficher_systeme, tag);
        page.Init();
        page.Remplir();
    }

    public void afficher_rechercher_club(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<SearchTeamController>(Prefabs.SearchNewTeam, afficher_rechercher_club, tag).Remplir();
    }

    public void afficher_satisfaction(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<SatisfactionController>(Prefabs.TeamSatisfaction, afficher_satisfaction, tag).Remplir();
    }

    public void afficher_modifier_objectif(RectTransform rectTransform, object controller, object tag)
    {
        // Opens a window over the current page instead of replacing it, so there is no history
        // entry, no panel change and no closing of bubbles. The unwrapped tag must be an Objectif,
        // otherwise the cast throws InvalidCastException.
        ChangeObjectiveController fenetre = Instantiate(Prefabs.TeamChangeObjective).GetComponent<ChangeObjectiveController>();
        fenetre.Init((Objectif)Valeur(tag));
        fenetre.Remplir();
        AddWindowOver(fenetre.gameObject, fenetre);
    }

    #endregion

    #region Club

    public void afficher_joueurs_equipe(RectTransform rectTransform, object controller, object tag)
    {
        // IdEquipe lets club pages open for the managed club when the tag has no id. The same
        // resolved id drives both the team panel and Init.
        PlayersTeamController page = AfficherPage<PlayersTeamController>(Prefabs.TeamPlayers, afficher_joueurs_equipe, tag, idEquipe: IdEquipe(tag));
        page.Init(IdEquipe(tag));
        page.Remplir();
    }

    public void afficher_tactiques(RectTransform rectTransform = null, object controller = null, object tag = null)
    {
        TeamRosterController page = AfficherPage<TeamRosterController>(Prefabs.TeamRoster, afficher_tactiques, tag, idEquipe: IdEquipe(tag));
        // The team object is looked up from the resolved id before Init receives it.
        page.Init(Equipes_SVC.RechercherEquipeParId(IdEquipe(tag)), true, false);
        page.Remplir();
    }

    public void afficher_entrainement(RectTransform rectTransform, object controller, object tag)
    {
        ManagingTrainingsController page = AfficherPage<ManagingTrainingsController>(Prefabs.ManagingTrainings, afficher_entrainement, tag, idEquipe: IdEquipe(tag));
        page.Init(Equipes_SVC.RechercherEquipeParId(IdEquipe(tag)));
        page.Remplir();
    }

    public void afficher_calendrier(RectTransform rectTransform, object controller, object tag)
    {
        ScheduleTeamController page = AfficherPage<ScheduleTeamController>(Prefabs.ScheduleTeam, afficher_calendrier, tag, idEquipe: IdEquipe(tag));
        page.Init(IdEquipe(tag));
        page.Remplir();
    }

    public void afficher_finances(RectTransform rectTransform, object controller, object tag)
    {
        TeamFinancesController page = AfficherPage<TeamFinancesController>(Prefabs.TeamFinances, afficher_finances, tag, idEquipe: IdEquipe(tag));
        page.Init();
        page.Remplir();
    }

    public void DisplayFinances(RectTransform rectTransform, object controller, object tag)
    {
        // Passes the managed club id as the tag, so the history records afficher_finances with
        // that id.
        afficher_finances(rectTransform, controller, Partie_Memoire.Equipe_id);
    }

    public void afficher_infrastructures(RectTransform rectTransform, object controller, object tag)
    {
        TeamArenaController page = AfficherPage<TeamArenaController>(Prefabs.TeamArena, afficher_infrastructures, tag, idEquipe: IdEquipe(tag));
        page.Init();
        page.Remplir();
    }

    public void afficher_staff(RectTransform rectTransform, object controller, object tag)
    {
        SummaryStaffController page = AfficherPage<SummaryStaffController>(Prefabs.TeamSummaryStaff, afficher_staff, tag, idEquipe: IdEquipe(tag));
        page.Init(IdEquipe(tag));
        page.Remplir();
    }

    public void afficher_reperage(RectTransform rectTransform, object controller, object tag)
    {
        ObserverController page = AfficherPage<ObserverController>(Prefabs.ObserverScouting, afficher_reperage, tag);
        // Init(0, 0) opens scouting with no country. afficher_reperage_pays passes the tag id as
        // the first argument instead.
        page.Init(0, 0);
        page.Remplir();
    }

    public void afficher_reperage_pays(RectTransform rectTransform, object controller, object tag)
    {
        ObserverController page = AfficherPage<ObserverController>(Prefabs.ObserverScouting, afficher_reperage_pays, tag);
        page.Init(Id(tag), 0);
        page.Remplir();
    }

    public void afficher_page_transfert(RectTransform rectTransform, object controller, object tag)
    {
        SummaryTransfersController page = AfficherPage<SummaryTransfersController>(Prefabs.SummaryTransfers, afficher_page_transfert, tag);
        // Only a boxed byte is used as the type; an int, an option or null gives 0. Valeur does
        // not unwrap the tag here.
        page.Init(tag is byte type ? type : (byte)0);
        page.Remplir();
    }

    public void afficher_selectionnables(RectTransform rectTransform, object controller, object tag)
    {
        DisplaySelectionnablesController page = AfficherPage<DisplaySelectionnablesController>(Prefabs.TeamSelectionnables, afficher_selectionnables, tag, idEquipe: IdEquipe(tag));
        page.Init(IdEquipe(tag));
        page.Remplir();
    }

    public void afficher_trade(RectTransform rectTransform, object controller, object tag)
    {
        // The four trade handlers share one prefab. Init(0) starts empty, the player variant
        // passes the player id, and the offer variants pass a Trade_NBA with false for a new offer
        // and true for a counter-proposal.
        SendTradeController page = AfficherPage<SendTradeController>(Prefabs.SendTrade, afficher_trade, tag);
        page.Init(0);
        page.Remplir();
    }

    public void afficher_trade_joueur(RectTransform rectTransform, object controller, object tag)
    {
        SendTradeController page = AfficherPage<SendTradeController>(Prefabs.SendTrade, afficher_trade_joueur, tag);
        page.Init(0, Id(tag));
        page.Remplir();
    }

    public void afficher_trade_nouvelle_offre(RectTransform rectTransform, object controller, object tag)
    {
        SendTradeController page = AfficherPage<SendTradeController>(Prefabs.SendTrade, afficher_trade_nouvelle_offre, tag);
        page.Init((Trade_NBA)Valeur(tag), false);
        page.Remplir();
    }

    public void afficher_trade_contre_proposition(RectTransform rectTransform, object controller, object tag)
    {
        SendTradeController page = AfficherPage<SendTradeController>(Prefabs.SendTrade, afficher_trade_contre_proposition, tag);
        page.Init((Trade_NBA)Valeur(tag), true);
        page.Remplir();
    }

    public void accepter_pret(RectTransform rectTransform, object controller, object tag)
    {
        // Acts on the loan named by the tag id and refills the current page without navigating.
        // The three handlers below do the same for loans and transfers.
        Pret_SVC.AccepterPretUser(Id(tag));
        RefreshPageDisplayed();
    }

    public void refuser_pret(RectTransform rectTransform, object controller, object tag)
    {
        Pret_SVC.RefuserPretUser(Id(tag));
        RefreshPageDisplayed();
    }

    public void accepter_transfert(RectTransform rectTransform, object controller, object tag)
    {
        Transfert_SVC.AccepterTransfertUser(Id(tag));
        RefreshPageDisplayed();
    }

    public void refuser_transfert(RectTransform rectTransform, object controller, object tag)
    {
        Transfert_SVC.RefuserTransfertUser(Id(tag));
        RefreshPageDisplayed();
    }

    #endregion

    #region Équipe

    public void afficher_equipe_detail_Hyperlink(RectTransform rectTransform, object controller, object tag)
    {
        // Team pages use Id rather than IdEquipe, so a tag without a positive id gives 0 and hides
        // the team panel.
        AfficherPage<TeamDetailsController>(Prefabs.TeamDetails, afficher_equipe_detail_Hyperlink, tag, idEquipe: Id(tag)).Update(Id(tag));
    }

    public void afficher_derniers_matchs_equipe(RectTransform rectTransform, object controller, object tag)
    {
        LastGamesTeamController page = AfficherPage<LastGamesTeamController>(Prefabs.TeamLastGamesDetails, afficher_derniers_matchs_equipe, tag, idEquipe: Id(tag));
        // Init runs before Update, which receives the team id from the tag.
        page.Init();
        page.Update(Id(tag));
    }

    public void afficher_classements_equipe(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<TeamStandingsInCompetitionsController>(Prefabs.TeamStandingsInCompetitions, afficher_classements_equipe, tag, idEquipe: Id(tag)).Update(Id(tag), true);
    }

    public void afficher_palmares_equipe(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<PrizeListTeamController>(Prefabs.TeamPrizeList, afficher_palmares_equipe, tag, idEquipe: Id(tag)).Update(Id(tag));
    }

    public void afficher_records_equipe(RectTransform rectTransform, object controller, object tag)
    {
        AfficherRecordsEquipe(afficher_records_equipe, tag, 1);
    }

    public void afficher_records_equipe_match(RectTransform rectTransform, object controller, object tag)
    {
        AfficherRecordsEquipe(afficher_records_equipe_match, tag, 0);
    }

    public void afficher_records_equipe_total(RectTransform rectTransform, object controller, object tag)
    {
        AfficherRecordsEquipe(afficher_records_equipe_total, tag, 2);
    }

    private void AfficherRecordsEquipe(ClickEventHyperlink fonction, object tag, byte onglet)
    {
        // Each records wrapper passes itself as the method, so a replay reopens the same tab: 0
        // for afficher_records_equipe_match, 1 for afficher_records_equipe, 2 for
        // afficher_records_equipe_total.
        TeamRecordsController page = AfficherPage<TeamRecordsController>(Prefabs.Team_Records, fonction, tag, idEquipe: Id(tag));
        page.Update(Id(tag));
        page.SetSelectedIndex(onglet);
    }

    #endregion

    #region Joueur

    public void afficher_joueur_detail_Hyperlink(RectTransform rectTransform, object controller, object tag)
    {
        // Player pages pass the id as idJoueur, so the player panel shows and the team panel stays
        // hidden.
        AfficherPage<PlayerDetailsController>(Prefabs.PlayerDetails, afficher_joueur_detail_Hyperlink, tag, Id(tag)).Update(Id(tag));
    }

    public void afficher_derniers_matchs(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<LastGamesPlayerController>(Prefabs.PlayerLastGames, afficher_derniers_matchs, tag, Id(tag)).Update(Id(tag));
    }

    public void afficher_recompenses_joueur(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<PlayerAwardsController>(Prefabs.PlayerAwards, afficher_recompenses_joueur, tag, Id(tag)).Update(Id(tag));
    }

    public void afficher_records_joueur(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<PlayerRecordsController>(Prefabs.PlayerRecords, afficher_records_joueur, tag, Id(tag)).Update(Id(tag), true);
    }

    public void afficher_records_joueur_match(RectTransform rectTransform, object controller, object tag)
    {
        // Opens the same prefab and calls the same Update as afficher_records_joueur, then also
        // selects tab 0.
        PlayerRecordsController page = AfficherPage<PlayerRecordsController>(Prefabs.PlayerRecords, afficher_records_joueur_match, tag, Id(tag));
        page.Update(Id(tag), true);
        page.SetSelectedIndex(0);
    }

    public void afficher_carriere_joueur(RectTransform rectTransform, object controller, object tag)
    {
        CareerPlayerController page = AfficherPage<CareerPlayerController>(Prefabs.CareerPlayer, afficher_carriere_joueur, tag, Id(tag));
        page.Init(Id(tag), false);
        page.Remplir();
    }

    public void afficher_statistiques_detaillees(RectTransform rectTransform, object controller, object tag)
    {
        PlayerDetailedStatisticsController page = AfficherPage<PlayerDetailedStatisticsController>(Prefabs.PlayerDetailedStatistics, afficher_statistiques_detaillees, tag, Id(tag));
        page.Init(Id(tag));
        page.Remplir();
    }

    public void afficher_comparaison_joueur(RectTransform rectTransform, object controller, object tag)
    {
        // The tag must unwrap to an int array holding at least two player ids; the first id drives
        // the player panel.
        int[] joueurs = (int[])Valeur(tag);
        ComparisonPlayerController page = AfficherPage<ComparisonPlayerController>(Prefabs.PlayerComparison, afficher_comparaison_joueur, tag, joueurs[0]);
        page.Init(joueurs[0], joueurs[1]);
        page.Remplir();
    }

    public void afficher_transfert_liste(RectTransform rectTransform, object controller, object tag)
    {
        TransferPlayerController page = AfficherPage<TransferPlayerController>(Prefabs.SendTransferPlayer, afficher_transfert_liste, tag, Id(tag));
        page.Init(Id(tag));
        page.Remplir();
    }

    public void afficher_stats_Hyperlink(RectTransform rectTransform, object controller, object tag)
    {
        // No panel id is given, so all panels are hidden; the tag id goes only to Init.
        GameResultsController page = AfficherPage<GameResultsController>(Prefabs.GameResults, afficher_stats_Hyperlink, tag);
        page.Init(Id(tag));
        page.Remplir();
    }

    #endregion

    #region Coach

    public void afficher_coach_detail_Hyperlink(RectTransform rectTransform, object controller, object tag)
    {
        // Coach pages pass the id as idCoach, which shows only the coach panel.
        AfficherPage<CoachInfoController>(Prefabs.CoachDetails, afficher_coach_detail_Hyperlink, tag, idCoach: Id(tag)).Update(Id(tag));
    }

    public void afficher_carriere_coach(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<CareerCoachController>(Prefabs.CareerCoach, afficher_carriere_coach, tag, idCoach: Id(tag)).Update(Id(tag));
    }

    public void afficher_palmares_coach(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<PrizeListCoachController>(Prefabs.PrizeListCoach, afficher_palmares_coach, tag, idCoach: Id(tag)).Update(Id(tag));
    }

    public void afficher_recompenses_coach(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<AwardsCoachController>(Prefabs.CoachAwards, afficher_recompenses_coach, tag, idCoach: Id(tag)).Update(Id(tag));
    }

    #endregion

    #region Compétition

    public void afficher_competitions(RectTransform rectTransform, object controller, object tag)
    {
        // The tag id is ignored here. The page uses the championship of the managed club; with no
        // managed club, it uses 0, which hides the competition panel and is passed to Update.
        int idCompetition = Partie_Memoire.Equipe_id > 0 ? EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).ChampionnatId : 0;
        AfficherPage<CompetitionDetailsController>(Prefabs.CompetitionDetails, afficher_competitions, tag, idCompetition: idCompetition).Update(idCompetition);
    }

    public void afficher_ligue_Hyperlink(RectTransform rectTransform, object controller, object tag)
    {
        // Opens the same page as afficher_fiche_competition with the tag id. Separate methods give
        // separate history entries and header focus names.
        AfficherPage<CompetitionDetailsController>(Prefabs.CompetitionDetails, afficher_ligue_Hyperlink, tag, idCompetition: Id(tag)).Update(Id(tag));
    }

    public void afficher_fiche_competition(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<CompetitionDetailsController>(Prefabs.CompetitionDetails, afficher_fiche_competition, tag, idCompetition: Id(tag)).Update(Id(tag));
    }

    public void afficher_calendrier_ligue_autre(RectTransform rectTransform, object controller, object tag)
    {
        ScheduleCompetitionGenericController page = AfficherPage<ScheduleCompetitionGenericController>(Prefabs.CompetitionScheduleGeneric, afficher_calendrier_ligue_autre, tag, idCompetition: Id(tag));
        // The competition object is looked up from the tag id before Init receives it.
        page.Init(Competitions_SVC.RechercherCompetitionParId(Id(tag)), false);
        page.Remplir();
    }

    public void afficher_stat_ligue_autre(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<CompetitionStatsController>(Prefabs.CompetitionStats, afficher_stat_ligue_autre, tag, idCompetition: Id(tag)).Update(Id(tag));
    }

    public void afficher_equipes_ligue(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<TeamsCompetitionController>(Prefabs.CompetitionTeams, afficher_equipes_ligue, tag, idCompetition: Id(tag)).Update(Id(tag));
    }

    public void afficher_historique_competition(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<CompetitionTrophiesController>(Prefabs.CompetitionTrophies, afficher_historique_competition, tag, idCompetition: Id(tag)).Update(Id(tag));
    }

    public void afficher_news_competition(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<InformationsCompetitionController>(Prefabs.Competitions_Informations, afficher_news_competition, tag, idCompetition: Id(tag)).Update(Id(tag));
    }

    public void afficher_recompenses_competition(RectTransform rectTransform, object controller, object tag)
    {
        AfficherPage<AwardsCompetitionController>(Prefabs.CompetitionAwards, afficher_recompenses_competition, tag, idCompetition: Id(tag)).Update(Id(tag));
    }

    public void afficher_drafts(RectTransform rectTransform, object controller, object tag)
    {
        CompetitionDraftController page = AfficherPage<CompetitionDraftController>(Prefabs.CompetitionDraft, afficher_drafts, tag, idCompetition: Id(tag));
        page.Init(Id(tag));
        page.Remplir();
    }

    public void afficher_records_competition(RectTransform rectTransform, object controller, object tag)
    {
        AfficherRecordsCompetition(afficher_records_competition, tag, 1);
    }

    public void afficher_records_competition_match(RectTransform rectTransform, object controller, object tag)
    {
        AfficherRecordsCompetition(afficher_records_competition_match, tag, 0);
    }

    public void afficher_records_competition_total(RectTransform rectTransform, object controller, object tag)
    {
        AfficherRecordsCompetition(afficher_records_competition_total, tag, 2);
    }

    private void AfficherRecordsCompetition(ClickEventHyperlink fonction, object tag, byte onglet)
    {
        // As with team records, a replay reopens the tab that the wrapper passed.
        CompetitionRecordsController page = AfficherPage<CompetitionRecordsController>(Prefabs.Competition_Records, fonction, tag, idCompetition: Id(tag));
        page.Update(Id(tag));
        page.SetSelectedIndex(onglet);
    }

    #endregion

    #region Bulles d'aide et clic droit

    /// <summary>
    /// The text or content is set before the bubble is moved and activated.
    /// </summary>
    public void ShowTooltip(string text, Transform target, float delay = 0)
    {
        tooltip.SetText(text);
        AfficherBulle(tooltip, target);
    }

    public void ShowTooltip(GameObject content, Transform target, float delay = 0)
    {
        tooltip.SetContent(content);
        AfficherBulle(tooltip, target);
    }

    public void HideTooltip(bool immediat = false)
    {
        tooltip.gameObject.SetActive(false);
    }

    private static void AfficherBulle(MonoBehaviour bulle, Transform cible)
    {
        // A null target leaves the bubble where it was last placed; otherwise, the bubble takes
        // the target's world position.
        if (cible != null)
        {
            bulle.transform.position = cible.position;
        }
        bulle.gameObject.SetActive(true);
    }

    public void CacherBullesTooltip()
    {
        // Closes all bubbles; this runs before every page change and before the right-click menu
        // opens.
        HideTooltip();
        CacherBulleAideJoueur();
        CacherBulleAideEquipe();
        CacherBulleAideCoach();
        CacherBulleAideCompetition();
        CacherBulleAideMatch();
        CacherBulleAidePays();
    }

    public void AfficherBulleAideJoueur(RectTransform rectTransform, object controller, object tag)
    {
        // The player bubble opens only when SetJoueur returns true, while the other bubbles open
        // whatever their Set call does.
        if (PlayerTooltip.SetJoueur(Id(tag))) AfficherBulle(PlayerTooltip, rectTransform);
    }

    public void AfficherBulleAideEquipeHyperlink(RectTransform rectTransform, object controller, object tag)
    {
        TeamTooltip.SetEquipe(Id(tag));
        AfficherBulle(TeamTooltip, rectTransform);
    }

    public void AfficherBulleAideCoach(RectTransform rectTransform, object controller, object tag)
    {
        CoachTooltip.SetCoach(Id(tag));
        AfficherBulle(CoachTooltip, rectTransform);
    }

    public void AfficherBulleAideChampionnat(RectTransform rectTransform, object controller, object tag)
    {
        CompetitionTooltip.SetChampionnat(Id(tag));
        AfficherBulle(CompetitionTooltip, rectTransform);
    }

    public void AfficherBulleAideMatchHyperlink(RectTransform rectTransform, object controller, object tag)
    {
        MatchTooltip.SetMatch(Id(tag));
        AfficherBulle(MatchTooltip, rectTransform);
    }

    public void AfficherBulleAidePays(RectTransform rectTransform, object controller, object tag)
    {
        // The unwrapped tag must be a Pays, otherwise the cast throws InvalidCastException.
        CountryTooltip.Remplir((Pays)Valeur(tag));
        AfficherBulle(CountryTooltip, rectTransform);
    }

    public void CacherBulleAideJoueur(RectTransform rectTransform = null, object controller = null, object tag = null)
    {
        PlayerTooltip.gameObject.SetActive(false);
    }

    public void CacherBulleAideEquipe(RectTransform rectTransform = null, object controller = null, object tag = null)
    {
        TeamTooltip.gameObject.SetActive(false);
    }

    public void CacherBulleAideCoach(RectTransform rectTransform = null, object controller = null, object tag = null)
    {
        CoachTooltip.gameObject.SetActive(false);
    }

    public void CacherBulleAideCompetition(RectTransform rectTransform = null, object controller = null, object tag = null)
    {
        CompetitionTooltip.gameObject.SetActive(false);
    }

    public void CacherBulleAideMatch(RectTransform rectTransform, object controller, object tag)
    {
        // This overload has the event signature so links can call it; it forwards to the
        // parameterless overload.
        CacherBulleAideMatch();
    }

    public void CacherBulleAideMatch(bool immediat = true)
    {
        MatchTooltip.gameObject.SetActive(false);
    }

    public void CacherBulleAidePays(RectTransform rectTransform = null, object controller = null, object tag = null)
    {
        CountryTooltip.gameObject.SetActive(false);
    }

    public void clic_droit_joueur(RectTransform rectTransform, object controller, object tag)
    {
        // Each right-click handler builds its options with the matching left-panel class, for the
        // entity found from the tag id.
        AfficherMenuClicDroit(LeftComponentPlayerController.RemplirContextMenuClicDroitJoueur(Joueurs_SVC.RechercherJoueurParId(Id(tag))), rectTransform);
    }

    public void clic_droit_equipe(RectTransform rectTransform, object controller, object tag)
    {
        AfficherMenuClicDroit(LeftComponentTeamController.GetRightClickLinksTeam(Equipes_SVC.RechercherEquipeParId(Id(tag))), rectTransform);
    }

    public void clic_droit_coach(RectTransform rectTransform, object controller, object tag)
    {
        AfficherMenuClicDroit(LeftComponentCoachController.RemplirContextMenuClicDroitCoach(Coachs_SVC.RechercherCoachParId(Id(tag))), rectTransform);
    }

    public void clic_droit_competition(RectTransform rectTransform, object controller, object tag)
    {
        AfficherMenuClicDroit(LeftComponentCompetitionController.RemplirContextMenuClicDroitCompetition(Competitions_SVC.RechercherCompetitionParId(Id(tag))), rectTransform);
    }

    private void AfficherMenuClicDroit(List<ComboBox.OptionData> options, RectTransform cible)
    {
        // The bubbles are closed so that none of them covers the menu.
        CacherBullesTooltip();
        ComboBox menu = RightClickMenu.GetComponent<ComboBox>();
        // Items are replaced each time, so the menu lists only the latest entity's links.
        menu.ClearItems();
        menu.AddItems(options);
        // AfficherBulle positions and activates the menu before Show opens its list.
        AfficherBulle(menu, cible);
        menu.Show();
    }

    public void HideRightClick(RectTransform rectTransform = null, object controller = null, object tag = null)
    {
        // Closes the list before deactivating the object; this runs at the start of every page
        // change.
        RightClickMenu.GetComponent<ComboBox>().Hide();
        RightClickMenu.SetActive(false);
    }

    #endregion
}
