using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Options;
using LibMEMOIRE.Options;
using LibMETIER.Calendrier;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibSVC.Calendriers;
using LibSVC.Matchs;
using LibSVC.Options;
using LibSVC.Partie;
using LibSVC.Simulations;
using LibSVC.Tactiques;
using Xunit;

[Collection("Connexion_Bdd")]
public class MatchTests : IDisposable
{
    class Journal : TraceListener
    {
        public readonly List<string> Erreurs = new List<string>();
        public override void Write(string m) { }
        public override void WriteLine(string m) { }
        public override void TraceEvent(TraceEventCache c, string s, TraceEventType t, int id, string m)
        {
            if (t <= TraceEventType.Error) lock (Erreurs) if (Erreurs.Count < 5) Erreurs.Add(m);
        }
    }

    readonly Journal journal = new Journal();

    public MatchTests()
    {
        Options_CONSTANTES.dossierMesDocuments = Path.Combine(Path.GetTempPath(), "match-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Connexion_Bdd.DossierSauvegarde);
        Directory.CreateDirectory(Path.Combine(Options_CONSTANTES.dossierMesDocuments, Options_CONSTANTES.nameFolderParameters));
        Trace.Listeners.Add(journal);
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

    // Boot (Tactics folder filled from Includes/plays), a new career, then on the club's first match what
    // GameSimulationController does: InitPreGame (AI line-up), LaunchGame, SimulerLeMatchEntier, FinMatch.
    [Fact]
    public void MatchJoueEnDirectJusquAuBout()
    {
        Charger_SVC.VerifierQueLesFichiersSontPresentsDansMesDocuments(null, null);
        File.Copy(Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Mods", "Default", "Database.pbmsave"), Path.Combine(Connexion_Bdd.DossierSauvegarde, "Carriere.pbmsave"));
        NouvellePartie_SVC.ValiderLaCreationDeLaPartie(0, "Carriere", 0, false, null, 0, 30);
        Charger_SVC.InitialiserLaPartie(false, null, 30, 60);
        NouvellePartie_SVC.routineThreadCorrectionBDD(0, null, 60, 100);
        var jouables = new List<Tuple<int, byte>> { Tuple.Create(1, (byte)3) };
        NouvellePartie_SVC.ValiderLeChoixDeLEquipe(null, "Marlowe", "Yves", 3, 4, 1975, 0, 3, 0, NouvellePartie_SVC.RechercherDateDebutPartie(), 1, jouables, 0, 0, 0, 0);
        Charger_SVC.InitialiserLaPartie(true);

        CalendrierMatch game = Calendrier_SVC.RechercherTousLesMatchsNonJouesDesEquipes(new List<int> { 3 }).OrderBy(m => m.DateDuMatch).First();
        Tactiques_SVC.CreerComposition(game.EquipeHome == 3 ? game.EquipeAway : game.EquipeHome, game, true);
        var match = new MatchJoue(game, false);
        Assert.True(Matchs_SVC.CreateMatchJoue(match, game, 3, Tactiques_SVC.CreerComposition(3, game, false)));
        Assert.NotEmpty(match.Systemes);
        match.Score.Droite[0] = true;
        match.Score.Droite[1] = false;
        // Arena3DController.InitPlayersAndCoachs/InitReferees: every human's scale, 1 at the low 3D quality.
        foreach (var h in match.Equipes.SelectMany(e => e.Joueurs.Cast<HumainMatch>().Append(e.Coach)).Concat(match.Arbitres)) h.CoefficientScale = 1;
        match.SimulerUnTick(1);
        var chrono = Stopwatch.StartNew();
        while (match.EtatDuMatch != MatchJoue.CONSTANTE_MATCH_TERMINE && chrono.Elapsed.TotalSeconds < 30 && journal.Erreurs.Count == 0)
            match.SimulerUnTick(1000, true);
        Assert.True(journal.Erreurs.Count == 0, string.Join("\n", journal.Erreurs));
        Assert.Equal(MatchJoue.CONSTANTE_MATCH_TERMINE, match.EtatDuMatch);
        Matchs_SVC.FinMatch(match);
        Assert.True(journal.Erreurs.Count == 0, string.Join("\n", journal.Erreurs));
        Assert.NotEqual(match.Score.GetPointsHome(), match.Score.GetPointsAway());
        Assert.Equal(1, Calendrier_SVC.RechercherCountResultat(game.IdMatch));
    }
}
