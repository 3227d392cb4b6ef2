using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.Scripts.UIElements;
using LibBDD;
using LibCONSTANTES.Options;
using LibLOCA;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibSVC.Contrats;
using LibSVC.Devises;
using LibTRANSVERSE.Helper;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibSVC.Calendriers;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Equipes.Staffs;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Pages whose Inspector data (tabs, names, arrays, ranges) the stand-in leaves blank, opened as GameController opens them
// on a career of club 3.
[Collection("Connexion_Bdd")]
public class TeamPagesTests : IDisposable
{
    readonly GameController jeu;

    public TeamPagesTests()
    {
        Options_CONSTANTES.dossierMesDocuments = Path.Combine(Path.GetTempPath(), "pages-" + Guid.NewGuid().ToString("N"));
        jeu = (GameController)PlayerLoop.Boot(typeof(GameController));
        AssetsTests.Frames(() => jeu.grid_centre.GetComponentsInChildren<HomeController>().Length > 0);
        Directory.CreateDirectory(Connexion_Bdd.DossierSauvegarde);
        JobsTests.NouvelleCarriere(3);
    }

    public void Dispose() => Connexion_Bdd.quitterLaPartie(false);

    static readonly PointerEventData clic = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };

    // The tab under the header the page gives it.
    static Tab Onglet(TabControl onglets, string cle) => onglets.TabObjects.Single(t => t.Header == Localisation.GetStringFromResources(cle));

    // The user's squad page after two played matches, each tab under its header showing the club from the save: the
    // details its players, the statistics a player's points as totals with "Totals" ticked and as averages with "Averages"
    // ticked, the contracts its players under contract, the jerseys its players.
    [Fact]
    public void EffectifAvecStatistiquesContratsEtMaillots()
    {
        JobsTests.SimulerJusquA(() => JobsTests.Compter("SELECT COUNT(DISTINCT match_id) FROM DYN_stat WHERE id_equipe = 3") >= 2, 60);
        List<int> joueurs = Equipes_SVC.RechercherEquipeParId(3).ListeJoueurs.OrderBy(j => j).ToList();
        // The best scorer still in the squad: the page lists the statistics of its players only.
        long idj = JobsTests.Compter("SELECT id_joueur FROM DYN_stat WHERE id_equipe = 3 AND id_joueur IN (" + string.Join(",", joueurs) + ") GROUP BY id_joueur HAVING COUNT(*) >= 2 AND MIN(minute) > 0 ORDER BY SUM(points) DESC LIMIT 1");
        long points = JobsTests.Compter("SELECT SUM(points) FROM DYN_stat WHERE id_equipe = 3 AND id_joueur = " + idj);
        long matchs = JobsTests.Compter("SELECT COUNT(*) FROM DYN_stat WHERE id_equipe = 3 AND id_joueur = " + idj);
        List<int> sousContrat = Equipes_SVC.RechercherEquipeParId(3).ListeJoueurs.Where(j => Contrats_SVC.RechercherContratJoueurEnCours(j)?.Id_equipe == 3).OrderBy(j => j).ToList();
        Assert.True(points > 0);
        Assert.NotEmpty(sousContrat);

        jeu.afficher_joueurs_equipe(null, null, 3);
        var page = jeu.grid_centre.GetComponentInChildren<PlayersTeamController>();
        var details = Onglet(page.tabControl1, "JOUEUR_DETAIL_CARACTERISTIQUE").TabContent.GetComponentInChildren<SearchPlayerController>(true);
        Assert.Equal(joueurs, details.mj.Select(j => j.EtatCivil.IdJoueur).OrderBy(j => j));

        var stats = Onglet(page.tabControl1, "STATISTIQUES_DETAILLEES_NOM").TabContent.GetComponentInChildren<TeamStatsPlayersController>(true);
        Func<double> pointsAffiches = () => Convert.ToDouble(((CellDataText)stats.dataGrid4.Rows.Single(r => ((ListStatsAveragePlayer)r.AssociatedObject).JoueurObjet.EtatCivil.IdJoueur == idj).Cells[9]).SortValue);
        stats.averageOrOverall.radio_button_cumulees.OnPointerClick(clic);
        Assert.Equal(points, pointsAffiches(), 1);
        stats.averageOrOverall.radio_button_moyennes.OnPointerClick(clic);
        Assert.Equal((double)points / matchs, pointsAffiches(), 1);
        // Its competitions unticked in the filter panel, which is then closed: no match is left, nor any row.
        stats.filtre_Click();
        foreach (ExtendedCheckbox competition in stats.grid_competitions.GetComponentsInChildren<ExtendedCheckbox>(true))
            competition.IsChecked = false;
        stats.filtre_Click();
        Assert.Empty(stats.dataGrid4.Rows);

        var contrats = Onglet(page.tabControl1, "CONTRATS_TITRE").TabContent.GetComponentInChildren<ContractsPlayersController>(true);
        Assert.Equal(sousContrat, contrats.dataGrid4.Rows.Select(r => ((ListDisplayContracts)r.AssociatedObject).JoueurObjet.EtatCivil.IdJoueur).OrderBy(j => j));
        Assert.NotNull(Onglet(page.tabControl1, "SHIRTS_TAB").TabContent.GetComponentInChildren<TeamJerseysController>(true));
    }

    // The roster page (TeamRosterController) outside the pre-match: a bench player made a leader, then the assistant's
    // button: the save holds the line-up that the page then shows, the assistant's, not the one before it.
    [Fact]
    public void EffectifBoutonAssistantEnregistreSaComposition()
    {
        jeu.afficher_tactiques(null, null, 3);
        var page = jeu.grid_centre.GetComponentInChildren<TeamRosterController>();
        ListeJoueursRoster remplacant = page._Data.First(r => r.CompositionObjet.Poste == 6 && r.CompositionObjet.Role == 0);
        page.ChangementDeRole(remplacant, 1);
        Assert.Equal(1, JobsTests.Compter("SELECT role FROM DYN_composition WHERE id_joueur = " + remplacant.CompositionObjet.IdJoueur));

        page.button_assistant_Click();
        Assert.All(page._Data, r =>
        {
            Assert.Equal(r.CompositionObjet.Role, JobsTests.Compter("SELECT role FROM DYN_composition WHERE id_joueur = " + r.CompositionObjet.IdJoueur));
            Assert.Equal(r.CompositionObjet.TempsJeu, JobsTests.Compter("SELECT temps_jeu FROM DYN_composition WHERE id_joueur = " + r.CompositionObjet.IdJoueur));
        });
    }

    // The upper north stand's ticket price raised, its enlargement requested, the commerce tab saved unchanged.
    [Fact]
    public void SalleTribuneNordPrixAgrandissementEtCommerces()
    {
        jeu.afficher_infrastructures(null, null, 3);
        var page = jeu.grid_centre.GetComponentInChildren<TeamArenaController>();
        var salle = EquipesClubs_SVC.RechercherEquipeParId(3).Salle;
        int buvettes = salle.getNbBuvettes();
        page.nord2.OnPointerClick(clic);
        page.numericUpDownPrixPlaces.Value = 25;
        page.boutonSauvegarderPrix_PreviewMouseLeftButtonDown();
        page.numericUpDownPlaces.Value = salle.getTribuneCapacite(2, "nord") + 100;
        page.numericUpDownPlaces_ValeurChanged(page.numericUpDownPlaces, page.numericUpDownPlaces.Value);
        page.boutonSauvegarderTravaux_PreviewMouseLeftButtonDown();
        jeu.GetComponentInChildren<PopupController>().ClickButton2();
        page.button_Commerce_Ok_Click();

        Assert.Equal(25.0, salle.getTribunePrix(2, "nord"));
        Assert.True(Salle_SVC.getEnDemandeTravaux(3, salle.IdSalle));
        Assert.True(buvettes > 0);
        Assert.Equal(buvettes, salle.getNbBuvettes());
        Assert.True(salle.getBuvettePrixBiere() > 0);
    }

    // A free scout signed as HireStaffController.bouton_engager_Click signs him, then ObserverController sends
    // him to the other country for two months for players aged 25 to 32: his first monthly report names players (message 131,
    // not the empty report's 132), each aged 25 to 32 in the save; then SummaryStaffController's dismissal releases him.
    [Fact]
    public void StaffEngagerUnScoutQuiRepereUnPaysPuisLeLicencier()
    {
        var scout = Staff_SVC.RechercherTousLesScoutsLibres()[0];
        scout.EquipeId = 3;
        scout.DateFinContrat = Partie_Memoire.DateActuelle.AddYears(1);
        scout.SalaireMensuel = 2000;
        Staff_SVC.FaireSignerUnMembreDuStaff(scout, ConstantesCategorieStaff.IDENTIFIANT_SCOUT_STAFF);
        Assert.Equal(3, JobsTests.Compter("SELECT equipe_id FROM DYN_scout WHERE id_scout = " + scout.IdScout));
        Assert.Equal(1, JobsTests.Compter("SELECT COUNT(*) FROM DYN_staff WHERE id_equipe = 3 AND " + scout.IdScout + " IN (scout1, scout2, scout3)"));

        jeu.afficher_reperage(null, null, null);
        var page = jeu.grid_centre.GetComponentInChildren<ObserverController>();
        jeu.MapWorld.ListCountriesMap.First(c => c.PaysObjet.Id == 2).OnPointerClick(clic);
        page.checkBoxPosteMeneur.IsChecked = true;
        page.comboBoxDuree.SelectedIndex = 1;
        page.numericUpDownAgeMinimum.Value = 25;
        page.numericUpDownAgeMaximum.Value = 32;
        page.boutonEnvoyer_Click();
        JobsTests.SimulerJusquA(() => JobsTests.Compter("SELECT COUNT(*) FROM DYN_messages WHERE type IN (131, 132)") > 0, 40);
        Assert.Equal(1, JobsTests.Compter("SELECT COUNT(*) FROM DYN_messages WHERE type = 131"));
        string rapports = "SELECT COUNT(*) FROM DYN_rapport_observer r JOIN DYN_joueur j ON j.joueur_id = r.joueur_id WHERE r.pays_id = 2 AND r.scout_id = " + scout.IdScout;
        Assert.NotEqual(0, JobsTests.Compter(rapports));
        Assert.Equal(JobsTests.Compter(rapports), JobsTests.Compter(rapports + " AND j.age BETWEEN 25 AND 32"));

        // The report's link (message 130, GameController.afficher_reperage_pays) opens the reports tab on that scout and country,
        // with the combos wired as the Inspector does.
        int operation = (int)JobsTests.Compter("SELECT id FROM DYN_rapport_pays WHERE pays_id = 2 AND scout_id = " + scout.IdScout);
        jeu.afficher_reperage_pays(null, null, operation);
        page = jeu.grid_centre.GetComponentInChildren<ObserverController>();
        page.comboBoxScoutRapport.onValueChanged.AddListener(page.ComboBoxScoutRapport_SelectionChanged);
        page.comboBoxChoixPays.onValueChanged.AddListener(page.ComboBoxChoixPays_SelectionChanged);
        page.Init(operation, 0);
        page.Remplir();
        Assert.Equal(scout.NomComplet, page.comboBoxScoutRapport.SelectedItem.text);
        Assert.Equal(2, ((LibMETIER.Geographie.Pays)page.comboBoxChoixPays.SelectedItem.Tag).Id);

        Staff_SVC.LibererMembreDuStaff(scout, false);
        Assert.Equal(0, JobsTests.Compter("SELECT equipe_id FROM DYN_scout WHERE id_scout = " + scout.IdScout));
        Assert.Contains(Staff_SVC.RechercherTousLesScoutsLibres(), s => s.IdScout == scout.IdScout);
    }

    // The player file of one of the club's players: the tab under the contract header shows his running contract (end
    // date, yearly salary), the tab under the training header his training.
    [Fact]
    public void FicheJoueurOngletsContratEtEntrainement()
    {
        int id = Equipes_SVC.RechercherEquipeParId(3).ListeJoueurs[0];
        ContratJoueur contrat = Contrats_SVC.RechercherContratJoueurEnCours(id);
        Assert.Equal(3, contrat.Id_equipe);
        jeu.afficher_joueur_detail_Hyperlink(null, null, id);
        var page = jeu.grid_centre.GetComponentInChildren<PlayerDetailsController>();
        var affiche = Onglet(page.tabControl1, "JOUEUR_DETAIL_CONTRAT").TabContent.GetComponentInChildren<ContractPlayerController>(true);
        Assert.NotNull(affiche);
        Assert.Equal(new DateTime(contrat.Fin_annee, contrat.Fin_mois, contrat.Fin_jour).ToString("d", Localisation.CurrentCulture), affiche.value_fin_contrat.Text);
        Assert.StartsWith(Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(12 * contrat.Salaire, 0))), affiche.value_salaire.Text);

        Tab entrainement = Onglet(page.tabControl1, "ACCUEIL_ENTRAINEMENT");
        page.tabControl1.SelectedIndex = Array.IndexOf(page.tabControl1.TabObjects, entrainement);
        page.tabControl1_SelectionChanged(page.tabControl1.SelectedIndex);
        Assert.Single(entrainement.TabContent.GetComponentsInChildren<PlayerTrainingController>());

        // His records, on the totals tab: the page refreshed as GameController refreshes the page shown keeps one radio per team.
        jeu.afficher_records_joueur(null, null, id);
        var records = jeu.grid_centre.GetComponentInChildren<PlayerRecordsController>();
        records.SetSelectedIndex(1);
        records.Remplir();
        var totaux = records.GetComponentInChildren<PlayerRecordsTotalsController>(true);
        int equipes = totaux.filtres_equipes.Rows.Count;
        Assert.True(equipes > 0);
        jeu.RefreshPageDisplayed();
        Assert.Equal(equipes, totaux.filtres_equipes.Rows.Count);
    }

    // A league match of the club that went to a second overtime, in the match tooltip (MatchTooltipController) with five
    // period slots: the four quarters, then the first overtime in the fifth slot.
    [Fact]
    public void BulleDUnMatchAvecDeuxProlongations()
    {
        long id = JobsTests.Compter("SELECT match_id FROM DYN_calendrier WHERE competition_id = 1 AND 3 IN (equipe_home, equipe_away) ORDER BY date LIMIT 1");
        JobsTests.Compter("INSERT INTO DYN_resultat (id_match, home_score, away_score, score_qt) VALUES (" + id + ", 108, 104, '1,20,18;2,22,24;3,19,21;4,23,21;5,12,12;6,12,8;')");
        Func<ExtendedTextController[]> emplacements = () => Enumerable.Range(0, 5).Select(i => jeu.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>()).ToArray();
        MatchTooltipController bulle = jeu.MatchTooltip;
        bulle.titre_qt = emplacements();
        bulle.valeurs_qt = emplacements();

        bulle.SetMatch((int)id);

        Assert.All(bulle.titre_qt, t => Assert.True(t.gameObject.activeSelf));
        Assert.Equal("22 - 24", bulle.valeurs_qt[1].Text);
        Assert.Equal(Localisation.GetStringFromResources("ABREV_PR") + "1", bulle.titre_qt[4].Text);
        Assert.Equal("12 - 12", bulle.valeurs_qt[4].Text);
    }

    // The world map of the scouting page (MapController's canvasCarte, a ZoomableComponent) zoomed with the wheel once the
    // cursor has moved off its centre: the point of the map under the cursor stays under it.
    [Fact]
    public void CarteZoomeeALaMoletteAutourDuCurseur()
    {
        jeu.afficher_reperage(null, null, null);
        var carte = (RectTransform)jeu.MapWorld.canvasCarte.transform;
        var zoom = carte.GetComponent<ZoomableComponent>();
        Input.mousePosition = carte.position + new Vector3(30, 20, 0);
        // The cursor's point on the map, from its lower-left corner (0, 0) to its upper-right one (1, 1).
        Func<Vector2> sousLeCurseur = () =>
        {
            Vector3 p = carte.InverseTransformPoint(Input.mousePosition);
            return new Vector2((p.x - carte.rect.x) / carte.rect.width, (p.y - carte.rect.y) / carte.rect.height);
        };
        Vector2 avant = sousLeCurseur();

        zoom.OnScroll(new PointerEventData(EventSystem.current) { scrollDelta = new Vector2(0, 1) });

        Assert.Equal(1.1, carte.localScale.x / zoom.initialScale.x, 3);
        Assert.Equal(avant.x, sousLeCurseur().x, 3);
        Assert.Equal(avant.y, sousLeCurseur().y, 3);
    }

    // A player's awards page (PlayerAwardsController) whose grid is laid out in a width that leaves its proportional columns
    // (award, club, competition) under 4 wide, then in a wide one again: they are hidden, then shown again.
    [Fact]
    public void RecompensesDUnJoueurDansUneGrilleEtroitePuisLarge()
    {
        int id = Equipes_SVC.RechercherEquipeParId(3).ListeJoueurs[0];
        JobsTests.Compter("INSERT INTO DYN_recompense_indiv_joueur (annee, id_competition, id_equipe, id_joueur, type_recompense) VALUES (2018, 1, 3, " + id + ", 1)");
        jeu.afficher_recompenses_joueur(null, null, id);
        Datagrid grille = jeu.grid_centre.GetComponentInChildren<PlayerAwardsController>().dataGrid2;
        // The grid's own layout (ExtendedGrid) with one track of the given width, as the engine sizes it.
        var disposition = grille.GetComponent<ExtendedGrid>();
        disposition.Rows = new List<DefinitionGridRow> { new DefinitionGridRow { ActualHeight = 500 } };
        disposition.Columns = new List<DefinitionGridColumn> { new DefinitionGridColumn(SizeTypes.Star) };
        Action<float> largeur = l => { disposition.Columns[0].ActualWidth = l; grille.SetDirty(); PlayerLoop.Frame(); };
        largeur(2000);
        List<Column> proportionnelles = grille.Columns.Where(c => c.Width == SizeTypes.Star).ToList();
        Assert.Equal(3, proportionnelles.Count);
        Assert.All(proportionnelles, c => Assert.True(c.IsVisible && c.ActualWidth > 4));

        largeur(grille.Columns.Except(proportionnelles).Sum(c => c.ActualWidth) + 2 + 6);
        Assert.All(proportionnelles, c => Assert.False(c.IsVisible));
        largeur(2000);
        Assert.All(proportionnelles, c => Assert.True(c.IsVisible && c.ActualWidth > 4));
    }

    // A competition page's list of all competitions (ContextMenus_SVC.RemplirToutesLesCompetitions) also holds the NBA,
    // whose continent (5) is a sub-continent of one (3) that has no competition of its own.
    [Fact]
    public void ListeDesCompetitionsAvecCelleDUnSousContinent()
    {
        jeu.afficher_records_competition_match(null, null, 1);
        Func<List<ComboBox.OptionData>, IEnumerable<ComboBox.OptionData>> toutes = null;
        toutes = l => l.SelectMany(o => new[] { o }.Concat(toutes(o.children)));
        List<object> ids = toutes(jeu.LeftComponentCompetition.button_competitions.options).Where(o => o.canItemBeSelected).Select(o => o.Tag).ToList();
        Assert.Contains(1, ids);
        Assert.Contains(44, ids);
    }

    // Two players compared (ComparisonPlayerController), then the page shown again from the history (back): its attribute
    // grid keeps one header row and one row per attribute.
    [Fact]
    public void ComparaisonDeDeuxJoueursReafficheeSansDoublons()
    {
        List<int> joueurs = Equipes_SVC.RechercherEquipeParId(3).ListeJoueurs;
        jeu.afficher_comparaison_joueur(null, null, new[] { joueurs[0], joueurs[1] });
        var page = jeu.grid_centre.GetComponentInChildren<ComparisonPlayerController>();
        int lignes = page.gridComparaisonAttributs.Rows.Count;
        Assert.True(lignes > 1);
        page.RemplirBack(page.GetState());
        Assert.Equal(lignes, page.gridComparaisonAttributs.Rows.Count);
    }

    // The club's first match day, as GameController.lancer_match_click opens it: the pre-match page's tabs, each under
    // its header (line-up: the club's players; comparison, hidden on a friendly; players to watch; last games; presentation),
    // walked with "next" up to the launch button.
    [Fact]
    public void AvantMatchOngletsJusquAuBoutonDeLancement()
    {
        CalendrierMatch game = Calendrier_SVC.RechercherTousLesMatchsNonJouesDesEquipes(new List<int> { 3 }).OrderBy(m => m.DateDuMatch).First();
        jeu.lancer_match_click(game);
        var page = jeu.grid_centre.GetComponentInChildren<PregameController>();
        page.tabControl1.OnSelectionChanged.AddListener(page.tabControl1_SelectionChanged);
        Tab composition = Onglet(page.tabControl1, "PREMATCH_COMPOSITION");
        Assert.True(composition.IsVisible);
        List<int> joueurs = Equipes_SVC.RechercherTousLesJoueursDeLEquipeEtDeLEquipeEspoir(3).Select(j => j.EtatCivil.IdJoueur).ToList();
        List<CompositionEquipe> compo = composition.TabContent.GetComponentInChildren<TeamRosterController>(true)._compositions;
        Assert.NotEmpty(compo);
        Assert.All(compo, c => Assert.Contains(c.IdJoueur, joueurs));
        Tab comparaison = Onglet(page.tabControl1, "MATCH_GRAPH");
        if (comparaison.IsVisible) Assert.NotNull(comparaison.TabContent.GetComponentInChildren<ComparisonStatisticsPregameController>(true));
        Assert.NotNull(Onglet(page.tabControl1, "STATISTIQUES_DETAILLEES_NOM").TabContent.GetComponentInChildren<StatisticsPregameController>(true));
        Assert.NotNull(Onglet(page.tabControl1, "STATISTIQUES_DERNIERS_MATCHS").TabContent.GetComponentInChildren<LastGamesPregameController>(true));
        Assert.NotNull(Onglet(page.tabControl1, "PREMATCH_PRES").TabContent.GetComponentInChildren<PresentationGameController>(true));
        for (int i = 0; i < 4; i++) page.button_next1_Click();
        Assert.Equal(4, page.tabControl1.SelectedIndex);
        Assert.True(page.button1.gameObject.activeSelf);
        Assert.False(page.button_next1.gameObject.activeSelf);
    }
}
