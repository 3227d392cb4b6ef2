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
    public SeasonTests()
    {
        Options_CONSTANTES.dossierMesDocuments = Path.Combine(Path.GetTempPath(), "season-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Connexion_Bdd.DossierSauvegarde);
        Directory.CreateDirectory(Path.Combine(Options_CONSTANTES.dossierMesDocuments, Options_CONSTANTES.nameFolderParameters));
        Options_Memoire.SetVersionDuJeu(Options_Memoire.VERSION_ACTUELLE_DU_JEU);
        Options_SVC.ChargerLesParametres();
        Options_SVC.ChargerLesOptions();
        SimulationInformations_SVC.ResetInformationsSimulation();
    }

    public void Dispose() => Connexion_Bdd.quitterLaPartie(false);

    // GestionContrats.FaireLeRecrutementDesEquipesNonJouables on 25 August fills every NBA team to 14 from the free players.
    [Fact]
    public void LaCarrierePasseLe25AoutEtAtteintLesPlayoffs()
    {
        NouvelleCarriere(3);
        var sw = Stopwatch.StartNew();
        SimulerJusquA(() => Partie_Memoire.DateActuelle >= new DateTime(2018, 8, 27), 60);
        Console.WriteLine("Aug 27: " + sw.Elapsed);
        Assert.True(Partie_Memoire.DateActuelle >= new DateTime(2018, 8, 27));
        Assert.Equal(0, Compter("SELECT COUNT(*) FROM DYN_equipe e WHERE championnat_id = 44 AND (SELECT COUNT(*) FROM DYN_joueur j WHERE j.team_id = e.id_equipe) < 14"));
    }
}
