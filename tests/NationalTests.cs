/*
 * Drives a new career through the same service calls the start screens use, then checks a created
 * club and a national team's call-up, removal and injury replacement. Each career copies the
 * "Carriere" database afresh and then runs creation, initialisation and database correction in
 * that order. An optional hook can change data before the team is chosen, and then the game is
 * loaded. A JobsTests instance is kept for its teardown and error check. Dispose also restores the
 * game version that the national team test switches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Options;
using LibCONSTANTES.Parties;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Joueurs;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Options;
using LibSVC.Partie;
using LibSVC.Simulations;
using Xunit;

// The "Create a team" start, and the national team jobs behind the edition check.
[Collection("Connexion_Bdd")]
public class NationalTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own JobsTests, which
    /// Dispose releases.
    /// </summary>
    readonly JobsTests jobs = new JobsTests();

    public void Dispose()
    {
        jobs.Dispose();
        // The version lives in static Options_Memoire, so the JOUEUR setting from the national
        // team test would leak into later tests without this reset.
        Options_Memoire.SetVersionDuJeu(Activations_CONSTANTES.TYPE_VERSION.UNITY3D);
    }

    // NewCareerController's worker, then (CreateTeamController) ChooseTeamController's worker.
    static void NouvelleCarriere(int club, int nationale, System.Action avantLeChoix = null)
    {
        JobsTests.CopierLaBase("Carriere");
        NouvellePartie_SVC.ValiderLaCreationDeLaPartie(0, "Carriere", 0, false, null, 0, 30);
        Charger_SVC.InitialiserLaPartie(false, null, 30, 60);
        NouvellePartie_SVC.routineThreadCorrectionBDD(0, null, 60, 100);
        // The hook runs once the database is prepared but before the team is chosen, so any change
        // it makes, such as a newly created club, is what the choice sees.
        avantLeChoix?.Invoke();
        var jouables = new List<Tuple<int, byte>> { Tuple.Create(1, (byte)3), Tuple.Create(44, (byte)3) };
        NouvellePartie_SVC.ValiderLeChoixDeLEquipe(null, "Marlowe", "Yves", 3, 4, 1975, 0, club, nationale, NouvellePartie_SVC.RechercherDateDebutPartie(), 1, jouables, 0, 0, 0, 0);
        // This second initialisation, with true, loads the game with the chosen team, after which
        // Partie_Memoire holds that team.
        Charger_SVC.InitialiserLaPartie(true);
    }

    // CreateTeamController.button_valider_Click: the new club takes team 3's place in its league, then is chosen.
    [Fact]
    public void CreerUneEquipePuisLaChoisir()
    {
        NouvelleCarriere(3, 0, () =>
        {
            // The lowest budget in championnat 1 is read before team 3 is replaced, because the
            // new club is expected to receive exactly that minimum.
            long budgetMin = JobsTests.Compter("SELECT MIN(budget) FROM DYN_equipe WHERE championnat_id = 1");
            EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(3);
            equipe.NomEquipe = "Les Aigles";
            equipe.NomCourtEquipe = "Aigles";
            equipe.AbrevNom = "AIG";
            equipe.President = "Jean Dupont";
            EquipesClubs_SVC.CreerEquipe(equipe);
            Assert.Equal(budgetMin, JobsTests.Compter("SELECT budget FROM DYN_equipe WHERE id_equipe = 3"));
        });
        Assert.Equal(3, Partie_Memoire.Equipe_id);
        Assert.Equal("Aigles", EquipesClubs_SVC.RechercherEquipeParId(3).NomCourtEquipe);
        Assert.Equal(1, JobsTests.Compter("SELECT COUNT(*) FROM DYN_equipe WHERE id_equipe = 3 AND nom_equipe = 'Les Aigles' AND abrev_logo = 'AIG' AND president = 'Jean Dupont'"));
        // The arena name is built from the short name "Aigles" followed by " arena".
        Assert.Equal(1, JobsTests.Compter("SELECT COUNT(*) FROM DYN_salle WHERE id_equipe = 3 AND nom_stade = 'Aigles arena'"));
    }

    // A national team chosen with a club (ChooseTeamController), then LeftComponentPlayerController's actions: call up two
    // players, remove one; after the gathering (ReunionEquipeNationale) an injured player replaced.
    [Fact]
    public void SelectionNationaleAppelerRetirerRemplacerUnBlesse()
    {
        // The version is set before the career starts, and Dispose resets it.
        Options_Memoire.SetVersionDuJeu(Activations_CONSTANTES.TYPE_VERSION.JOUEUR);
        NouvelleCarriere(3, 50001);
        Assert.Equal(3, Partie_Memoire.Equipe_id);
        Assert.Equal(50001, Partie_Memoire.EquipeNationaleId);

        EquipeNationale selection = EquipesNationales_SVC.RechercherEquipeNationaleParId(50001);
        List<Joueur> joueurs = EquipesNationales_SVC.RechercherTousLesJoueursSelectionnables(selection);
        // Only the first two selectable players are called up. A player with no chosen national
        // selection is first attached to this one before being added.
        foreach (Joueur joueur in joueurs.Take(2))
        {
            if (joueur.EtatCivil.IdPaysSelectionChoisie == 0)
                Joueurs_SVC.ChoisirUneSelectionNationale(joueur, selection);
            EquipesNationales_SVC.AjouterUnJoueurALaSelection(joueur.EtatCivil.IdJoueur, 0, selection);
        }
        // Removing the second player must leave only the first among the selected players.
        EquipesNationales_SVC.RetirerUnJoueurDeLaSelection(joueurs[1].EtatCivil.IdJoueur, selection);
        Assert.Equal(new[] { joueurs[0].EtatCivil.IdJoueur }, EquipesNationales_SVC.RechercherLesJoueursSelectionnes(50001, false));

        EquipesNationales_SVC.FaireLaReunionDeLEquipe(selection);
        // The gathering comes first, and then the first player gets a 30-day injury history and an
        // updated injury state before being replaced. The test needs at least three selectable
        // players.
        Blessures_SVC.AjouterBlessureHistorique(joueurs[0], Partie_Memoire.DateActuelle, 30, Blessures_SVC.RetournerUneblessure(30));
        Blessures_SVC.UpdateBlessureJoueur(joueurs[0], 2);
        EquipesNationales_SVC.RemplacerUnJoueurSuiteAUneBlessure(joueurs[2], joueurs[0].EtatCivil.IdJoueur, selection);
        Assert.Equal(new[] { joueurs[2].EtatCivil.IdJoueur }, EquipesNationales_SVC.RechercherLesJoueursSelectionnes(50001, false));
        // Both the stored selection and the in-memory list of the same selection object must show
        // the replacement.
        Assert.Equal(new[] { joueurs[2].EtatCivil.IdJoueur }, selection.ListeJoueurs);
        jobs.AucuneErreur();
    }
}
