/*
 * Builds careers on copies of the template database and calls services directly, with no page in
 * between. CarriereSvc creates one career, with the first club of league 1 as the user's team, and
 * the SvcTests facts all share it: a phase waiting on another competition, ending a competition,
 * recruitment level, a physio's efficiency and the court picture. NouvellePartieSvcTests creates
 * its own career with a start year one past the default one. Both classes sit in the
 * "Connexion_Bdd" collection, so xUnit never runs them in parallel with other tests on the same
 * connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LibBDD;
using LibCONSTANTES.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Competitions.Phases.PhasesClassements;
using LibSVC.Partie;
using LibMEMOIRE.Options;
using Xunit;

// Une carrière créée sur une copie de la base modèle, partagée par les tests de la classe
public class CarriereSvc : IDisposable
{
    public CarriereSvc()
    {
        // A fresh temporary folder for each fixture, so its save never meets another run's files.
        Options_CONSTANTES.dossierMesDocuments = Path.Combine(Path.GetTempPath(), "svc-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Connexion_Bdd.DossierSauvegarde);
        Directory.CreateDirectory(Path.Combine(Options_CONSTANTES.dossierMesDocuments, Options_CONSTANTES.nameFolderParameters));
        Options_Memoire.SetVersionDuJeu(Options_Memoire.VERSION_ACTUELLE_DU_JEU);
        // The copy is named "Carriere", the name the creation call below opens.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "BM_database.pbmsave"), Path.Combine(Connexion_Bdd.DossierSauvegarde, "Carriere.pbmsave"));
        NouvellePartie_SVC.ValiderLaCreationDeLaPartie(0, "Carriere", 0, false, null, 0, 30);
        Charger_SVC.InitialiserLaPartie(false, null, 30, 60);
        NouvellePartie_SVC.routineThreadCorrectionBDD(0, null, 60, 100);

        // The first club of league 1 becomes the user's team.
        int equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParChampionnat(1)[0].IdEquipe;
        var jouables = new List<Tuple<int, byte>> { Tuple.Create(1, (byte)1) };
        NouvellePartie_SVC.ValiderLeChoixDeLEquipe(null, "Testeur", "Paul", 1, 1, 1980, 0, equipe, 0, NouvellePartie_SVC.RechercherDateDebutPartie(), 1, jouables, 0, 0, 0, 0);
        // Loaded again, now with true, once the team has been chosen.
        Charger_SVC.InitialiserLaPartie(true, null, 0, 100);
    }

    public void Dispose() { Connexion_Bdd.quitterLaPartie(false); }
}

[Collection("Connexion_Bdd")]
public class SvcTests : IClassFixture<CarriereSvc>
{
    /// <summary>
    /// Asking for the fixture makes xUnit build the career once, before the first test of the
    /// class.
    /// </summary>
    public SvcTests(CarriereSvc carriere) { }

    [Fact]
    public void UnePhaseAttendLaFinDeLaPhaseDUneAutreCompetition()
    {
        // Phase 900 exists only in memory; the test never saves it.
        var phase = new PhaseSaisonReguliereClassique(900, 1, 1, 0, 7, 0, 0, 0, 0, 2, 8, 0, 8, 1, 0, 0, 0);
        phase.AjouterCompetitionAAttendre(new CompetitionAAttendre(1, 900, 44, LibCONSTANTES.Competitions.Phases_CONSTANTES.TYPE_ATTENTE_PHASE, 0, 0, 0));

        // With competition 44 at progress 0 the phase waits; once it is at 1, it no longer does.
        Competitions_SVC.UpdateAvancementChampionnat(44, 0);
        Assert.True(Phases_SVC.EstCeQueLaPhaseDoitAttendre(phase));
        Competitions_SVC.UpdateAvancementChampionnat(44, 1);
        Assert.False(Phases_SVC.EstCeQueLaPhaseDoitAttendre(phase));
    }

    [Fact]
    public void LaFinDeLaDernierePhaseTermineLaCompetitionUneSeuleFois()
    {
        Competition competition = Competitions_SVC.RechercherCompetitionParId(1);
        // Index 1 is taken as the league's last phase.
        PhaseCompetition derniere = competition.Regles.ListePhases[1];
        // Setting the progress to that phase's order makes ending the phase end the competition,
        // marked by 255.
        Competitions_SVC.UpdateAvancementChampionnat(1, derniere.Ordre);

        Phases_SVC.TerminerUnePhase(1, derniere.Id);
        Assert.Equal(255, Competitions_SVC.RechercherAvancementDeLaCompetition(1));
        // A second call on a finished competition must leave 255 as it is.
        Phases_SVC.TerminerUnePhase(1, derniere.Id);
        Assert.Equal(255, Competitions_SVC.RechercherAvancementDeLaCompetition(1));
    }

    // Recruitment level of a team with no league: taken from its budget alone.
    [Fact]
    public void NiveauDeRecrutementDUneEquipeSansLigue()
    {
        var equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParChampionnat(1)[0];
        // The league argument is null, so the level comes from the team alone.
        Assert.NotNull(LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyenDeLEquipePourRecrutement(equipe, null));
    }

    // A physio's efficiency follows his renown (1 to 100) in bands of 20: 30 gives 1.05, 90 gives 1.15.
    [Fact]
    public void LEfficaciteDuKineSuitSaRenommee()
    {
        var staff = new LibMETIER.Equipes.Staffs.Staff(1);
        staff.KineObjet = new LibMETIER.Equipes.Staffs.Kine(30, 1, 0, DateTime.Now, "Kine", "Paul", 1, 1, 1980, 38, 1, 0, 0, 0, 0, 0, 0);
        Assert.Equal(1.05f, LibSVC.Equipes.Staffs.Staff_SVC.EvaluerNiveauEfficaciteStaff(3, staff));
        // The same object is changed, so only the renown band differs between the two evaluations.
        staff.KineObjet.Renommee = 90;
        Assert.Equal(1.15f, LibSVC.Equipes.Staffs.Staff_SVC.EvaluerNiveauEfficaciteStaff(3, staff));
    }

    // The court picture carries the lines image: at its corner for the lines alone, inside the 33-pixel border otherwise.
    [Fact]
    public void LeTerrainPorteSesLignes()
    {
        // A 2x2 white PNG is written where the service reads the lines image; the finally block
        // deletes it.
        string fichier = Path.Combine(Directory.CreateDirectory(Path.Combine(LibTRANSVERSE.Helper.Utils.RechercherLePathDeLApplication(), "images", "decor", "terrain")).FullName, "terrain-lines.png");
        var lignes = new UnityEngine.Texture2D(2, 2);
        lignes.SetPixels(new[] { UnityEngine.Color.white, UnityEngine.Color.white, UnityEngine.Color.white, UnityEngine.Color.white });
        File.WriteAllBytes(fichier, lignes.EncodeToPNG());
        try
        {
            // With these arguments the picture is the lines alone, so its first pixel is opaque.
            Assert.Equal(255, LibSVC.Matchs.Terrains_SVC.RechercherLeTerrain(false, true).GetPixels32()[0].a);
            var terrain = LibSVC.Matchs.Terrains_SVC.RechercherLeTerrain();
            // Pixels are stored row by row, so index 33 * width + 33 is the pixel at column 33 of
            // row 33, just inside the border.
            Assert.Equal(255, terrain.GetPixels32()[33 * terrain.width + 33].a);
        }
        finally { File.Delete(fichier); }
    }
}

// NewCareerController then ChooseTeamController, with a start year other than the one the template stores.
[Collection("Connexion_Bdd")]
public class NouvellePartieSvcTests : IDisposable
{
    /// <summary>
    /// JobsTests is used here for its cleanup in Dispose.
    /// </summary>
    readonly JobsTests jobs = new JobsTests();

    public void Dispose() => jobs.Dispose();

    [Fact]
    public void LesContratsDesCoachsSuiventLAnneeChoisie()
    {
        JobsTests.CopierLaBase("Carriere");
        NouvellePartie_SVC.ValiderLaCreationDeLaPartie(0, "Carriere", 0, false, null, 0, 30);
        Charger_SVC.InitialiserLaPartie(false, null, 30, 60);
        NouvellePartie_SVC.routineThreadCorrectionBDD(0, null, 60, 100);
        // The start year is one past the date the creation returns by default.
        int annee = NouvellePartie_SVC.RechercherDateDebutPartie() + 1;
        NouvellePartie_SVC.ValiderLeChoixDeLEquipe(null, "Testeur", "Paul", 1, 1, 1980, 0, 1, 0, annee, 1, new List<Tuple<int, byte>>(), 0, 0, 0, 0);

        // The newest coach has the highest id, so this is the user's coach; his contract with
        // accepte 0 must start in the chosen year.
        Assert.Equal(annee, JobsTests.Compter("SELECT debut_annee FROM DYN_contrat_coach WHERE accepte = 0 AND id_coach = (SELECT MAX(id_coach) FROM DYN_coach)"));
        Assert.Equal(annee, JobsTests.Compter("SELECT fin_annee FROM DYN_contrat_coach WHERE accepte = 4 AND id_equipe = 1"));
    }
}
