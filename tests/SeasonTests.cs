using System;
using System.Diagnostics;
using System.IO;
using LibBDD;
using LibCONSTANTES.Options;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibSVC.Options;
using LibSVC.Simulations;
using Xunit;
using static JobsTests;

[Collection("Connexion_Bdd")]
public class SeasonTests : IDisposable
{
    readonly Journal journal = new Journal();

    public SeasonTests()
    {
        Trace.Listeners.Add(journal);
        Options_CONSTANTES.dossierMesDocuments = Path.Combine(Path.GetTempPath(), "season-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Connexion_Bdd.DossierSauvegarde);
        Directory.CreateDirectory(Path.Combine(Options_CONSTANTES.dossierMesDocuments, Options_CONSTANTES.nameFolderParameters));
        Options_Memoire.SetVersionDuJeu(Options_Memoire.VERSION_ACTUELLE_DU_JEU);
        Options_SVC.ChargerLesParametres();
        Options_SVC.ChargerLesOptions();
        SimulationInformations_SVC.ResetInformationsSimulation();
    }

    public void Dispose()
    {
        Trace.Listeners.Remove(journal);
        Connexion_Bdd.quitterLaPartie(false);
    }

    void AucuneErreur() => Assert.True(journal.Erreurs.Count == 0, string.Join("\n", journal.Erreurs));

    // GestionContrats.FaireLeRecrutementDesEquipesNonJouables on 25 August fills every NBA team to 14 from the free players;
    // the league's regular season then ends and its playoff phase (4 teams) is drawn from the standings.
    [Fact]
    public void LaCarrierePasseLe25AoutEtAtteintLesPlayoffs()
    {
        NouvelleCarriere(3);
        var sw = Stopwatch.StartNew();
        SimulerJusquA(() => Compter("SELECT COUNT(*) FROM DYN_playoff_correspondance WHERE id_competition = 1") > 0, 200);
        Console.WriteLine(Partie_Memoire.DateActuelle + " " + sw.Elapsed);
        AucuneErreur();
        Assert.True(Partie_Memoire.DateActuelle > new DateTime(2018, 8, 26));
        Assert.Equal(0, Compter("SELECT COUNT(*) FROM DYN_equipe e WHERE championnat_id = 44 AND (SELECT COUNT(*) FROM DYN_joueur j WHERE j.team_id = e.id_equipe) < 14"));
        Assert.Equal(6, Compter("SELECT COUNT(*) FROM DYN_calendrier WHERE competition_id = 1 AND id_phase = 4"));
    }
}
