using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LibBDD;
using LibCONSTANTES.Options;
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

    // Job 10: the squad page's four tabs, contracts and jerseys included for the user's club.
    [Fact]
    public void EffectifAvecStatistiquesContratsEtMaillots()
    {
        jeu.afficher_joueurs_equipe(null, null, 3);
        var page = jeu.grid_centre.GetComponentInChildren<PlayersTeamController>();
        Assert.Equal(4, page.tabControl1.TabObjects.Length);
        Assert.Single(page.GetComponentsInChildren<TeamStatsPlayersController>());
        Assert.Single(page.GetComponentsInChildren<ContractsPlayersController>());
        Assert.Single(page.GetComponentsInChildren<TeamJerseysController>());
    }

    // Job 13: the upper north stand's ticket price raised, its enlargement requested, the commerce tab saved unchanged.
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

    // Job 22: a scout hired as HireStaffController does, then ObserverController sends him to the other country for two
    // months for players aged 18 to 35; his first monthly report names players (message 131, not the empty report's 132).
    [Fact]
    public void ReperageDUnPaysRapporteDesJoueurs()
    {
        var scout = Staff_SVC.RechercherTousLesScoutsLibres()[0];
        scout.EquipeId = 3;
        scout.DateFinContrat = Partie_Memoire.DateActuelle.AddYears(1);
        Staff_SVC.FaireSignerUnMembreDuStaff(scout, ConstantesCategorieStaff.IDENTIFIANT_SCOUT_STAFF);
        jeu.afficher_reperage(null, null, null);
        var page = jeu.grid_centre.GetComponentInChildren<ObserverController>();
        jeu.MapWorld.ListCountriesMap.First(c => c.PaysObjet.Id == 2).OnPointerClick(clic);
        page.checkBoxPosteMeneur.IsChecked = true;
        page.comboBoxDuree.SelectedIndex = 1;
        page.numericUpDownAgeMinimum.Value = 18;
        page.numericUpDownAgeMaximum.Value = 35;
        page.boutonEnvoyer_Click();
        JobsTests.SimulerJusquA(() => JobsTests.Compter("SELECT COUNT(*) FROM DYN_messages WHERE type IN (131, 132)") > 0, 40);
        Assert.Equal(1, JobsTests.Compter("SELECT COUNT(*) FROM DYN_messages WHERE type = 131"));
    }

    // Job 27: the player file of one of the club's players, its contract and training tabs filled.
    [Fact]
    public void FicheJoueurOngletsContratEtEntrainement()
    {
        int id = Equipes_SVC.RechercherEquipeParId(3).ListeJoueurs[0];
        jeu.afficher_joueur_detail_Hyperlink(null, null, id);
        var page = jeu.grid_centre.GetComponentInChildren<PlayerDetailsController>();
        page.tabControl1.SelectedIndex = Array.FindIndex(page.tabControl1.TabObjects, t => t.TabObject == page.tabitem_entrainement);
        page.tabControl1_SelectionChanged(page.tabControl1.SelectedIndex);
        Assert.Single(page.tabItem_contrat.GetComponentsInChildren<ContractPlayerController>(true));
        Assert.Single(page.tabitem_entrainement.GetComponentsInChildren<PlayerTrainingController>());
    }

    // Job 6: the club's first match day, as GameController.lancer_match_click opens it: the pre-match page's five tabs
    // (line-up, comparison, players to watch, last games, presentation) walked with "next" up to the launch button.
    [Fact]
    public void AvantMatchOngletsJusquAuBoutonDeLancement()
    {
        CalendrierMatch game = Calendrier_SVC.RechercherTousLesMatchsNonJouesDesEquipes(new List<int> { 3 }).OrderBy(m => m.DateDuMatch).First();
        jeu.lancer_match_click(game);
        var page = jeu.grid_centre.GetComponentInChildren<PregameController>();
        page.tabControl1.OnSelectionChanged.AddListener(page.tabControl1_SelectionChanged);
        Assert.Single(page.tabItem_tactiques.GetComponentsInChildren<TeamRosterController>());
        for (int i = 0; i < 4; i++) page.button_next1_Click();
        Assert.Equal(4, page.tabControl1.SelectedIndex);
        Assert.True(page.button1.gameObject.activeSelf);
        Assert.False(page.button_next1.gameObject.activeSelf);
    }
}
