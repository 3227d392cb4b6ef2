/*
 * Runs three service-level scenarios on a new career for club 3: a home match's attendance, two
 * arena enlargement requests answered by message, and an edit of a saved play. Each test checks
 * for logged errors through the shared JobsTests instance, and Dispose releases that instance
 * after the test. The collection attribute groups these tests with the others sharing the database
 * connection, so xUnit does not run them in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LibMETIER.Calendrier;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Systemes;
using LibSVC.Calendriers;
using LibSVC.Systemes;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using UnityEngine;
using Xunit;

// The services' faults, on a new career (JobsTests' set-up: documents folder, options, logged errors)
[Collection("Connexion_Bdd")]
public class ServicesTests : IDisposable
{
    /// <summary>
    /// A new instance for each test, since xUnit builds a new class instance per test.
    /// </summary>
    readonly JobsTests jobs = new JobsTests();

    public void Dispose() => jobs.Dispose();

    // GameSimulationController.InitPreGame and Matchs_SVC.InsertionStats: a home match's attendance, on the arena page's Salle.
    [Fact]
    public void AffluenceDUnMatchADomicileSurLaSalleDeLEquipe()
    {
        JobsTests.NouvelleCarriere(3);
        // First throws if club 3 has no unplayed home match, which fails the test before any
        // simulation.
        CalendrierMatch m = Calendrier_SVC.RechercherTousLesMatchsNonJouesDesEquipes(new List<int> { 3 }).First(u => u.EquipeHome == 3);
        Salle_SVC.simuAffluence(m.IdSalle, 3, m.EquipeAway, m.Type_competition, m.IdCompetition, m.IdMatch, m.DateDuMatch, m);
        jobs.AucuneErreur();
        EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(3);
        // Only one attendance was simulated, so the match count must be exactly 1.
        Assert.Equal(1, equipe.Salle.getAffluenceNbMatch());
        Assert.True(equipe.Salle.getAffluenceTotale() > 0);
    }

    // TeamArenaController's enlargement request, one within the budget and one past it: the board answers a week later.
    [Fact]
    public void AgrandissementDeLaSalleAccepteOuBudgetInsuffisantParMessage()
    {
        JobsTests.NouvelleCarriere(3);
        int salle = EquipesClubs_SVC.RechercherEquipeParId(3).IdSalle;
        // The request's budget argument is 1000, which the board accepts; the 1000 comes back in
        // the answer message's info field.
        Salle_SVC.simuAgrandissementSalleDemande(3, salle, 600, 500, 1, 1000, false, 1, "nord", 10);
        // Identical to the request above except the stand and a budget of int.MaxValue / 2, which
        // the board is expected to refuse.
        Salle_SVC.simuAgrandissementSalleDemande(3, salle, 600, 500, 1, int.MaxValue / 2, false, 1, "sud", 10);
        // The predicate never holds, so the simulation runs to its limit of 8, past the week both
        // answers need.
        JobsTests.SimulerJusquA(() => false, 8);
        jobs.AucuneErreur();
        Assert.Equal(1, JobsTests.Compter("SELECT COUNT(*) FROM DYN_messages WHERE type = 26 AND info_comple = '1000'"));
        Assert.Equal(1, JobsTests.Compter("SELECT COUNT(*) FROM DYN_messages WHERE type = 30"));
        // Only the accepted north stand's works are in progress on tier 1.
        Assert.True(EquipesClubs_SVC.RechercherEquipeParId(3).Salle.getEtatTravauxTribune(1, "nord"));
    }

    // CreationPlayController's edit of the shipped play (CreatePlayController.valider_modification): kept after reload, window closed.
    [Fact]
    public void SystemeModifierLaDefenseEtLaFormation()
    {
        var jeu = (GameController)PlayerLoop.Boot(typeof(GameController));
        // Waits up to 3000 frames of 10 ms each (about 30 seconds) for the home page before
        // starting the career.
        for (int i = 0; i < 3000 && jeu.grid_centre.GetComponentsInChildren<HomeController>().Length == 0; i++) { PlayerLoop.Frame(); Thread.Sleep(10); }
        JobsTests.NouvelleCarriere(3);
        jeu.afficher_systeme(null, null, null);
        var page = jeu.grid_centre.GetComponentInChildren<CreationPlayController>();
        page.Charger_Systeme("Meneur_Tir");
        page.button_modifier_Click();
        // Single fails if the edit window opened zero times or more than once.
        var edition = PlayerLoop.Roots.SelectMany(r => r.GetComponentsInChildren<CreatePlayController>()).Single();
        edition.comboBox_formation.SelectedIndex = 1;
        edition.comboBox_defense.SelectedIndex = 2;
        edition.valider_modification();
        // One frame lets the window's closing take effect before checking that it is gone.
        PlayerLoop.Frame();
        Assert.Empty(PlayerLoop.Roots.SelectMany(r => r.GetComponentsInChildren<CreatePlayController>()));
        // Reads the play back from its XML, so the values come from what was saved, not the edited
        // controls.
        Systeme systeme = Systemes_SVC.RechercherSystemeFromXML("Meneur_Tir");
        Assert.Equal(new[] { 1, 2 }, new[] { systeme.FormationDepart, systeme.TypeDeDefense });
    }

}
