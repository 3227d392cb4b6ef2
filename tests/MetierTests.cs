/*
 * Tests for game logic: grid pathfinding, averaged ratings read from SQLite rows, player value by
 * position, scouting item keys, player generation, reading a competition phase, and two in-match
 * events. MetierTests needs no saved career and gets its data from private in-memory SQLite
 * connections or objects built in place. MetierMatchTests starts a career through JobsTests and
 * runs one simulation tick before each event is applied. Its tests share the Connexion_Bdd
 * collection, so xUnit never runs them in parallel with other tests of that collection.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibMETIER.Calendrier;
using LibMETIER.Competitions.Phases;
using LibMETIER.Geographie;
using LibMETIER.Humains;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.PathFinder;
using LibMETIER.Scouting.Items;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Competitions.Phases.PhasesEliminations;
using LibSVC.Matchs;
using LibSVC.Tactiques;
using LibTRANSVERSE.Classes;
using Xunit;

public class MetierTests
{
    // Grille du match remise à 1 partout, avec un mur en x = 10 sur les lignes 0 à hautMur.
    static PathFinderFast CreerPathFinder(int hautMur)
    {
        // InitializePathFinders fills GridPathFinderPlayer, so it must run before the loop
        // overwrites the grid, and PathFinderFast is built only after that.
        var match = new MatchJoue(new CalendrierMatch(1, 1, 2, 0, DateTime.Today, 0, 0, 0, 0, 1, 0, 0, 0), true);
        match.InitializePathFinders();
        byte[,] grille = match.GridPathFinderPlayer;
        // Dimension 0 is x and dimension 1 is y. Cells with 255 are the wall, which the test below
        // expects the path to avoid; every other cell costs 1.
        for (int x = 0; x < grille.GetLength(0); x++)
            for (int y = 0; y < grille.GetLength(1); y++)
                grille[x, y] = (byte)(x == 10 && y <= hautMur ? 255 : 1);
        return new PathFinderFast(match, PathFinderFast.TypeHumain.Player);
    }

    [Fact]
    public void PathFinder_ContourneLObstacleAuPlusCourt()
    {
        var pf = CreerPathFinder(8);
        // The wall covers x = 10 for y 0 to 8, so any path from (5,5) to (15,5) has to cross the
        // wall's column at y = 9 or above.
        List<PathFinderFast.PathFinderNode> chemin = pf.FindPath(new Point(5, 5), new Point(15, 5));

        // FindPath returns the same list it keeps in ListeDesPointsASuivre, not a copy.
        Assert.Same(chemin, pf.ListeDesPointsASuivre);
        // The list runs from the goal back to the start: the first node has X 15 and the last has
        // X 5.
        Assert.Equal(15, chemin[0].X);
        Assert.Equal(5, chemin[chemin.Count - 1].X);
        // Straight steps cost 10 and diagonal steps cost 14. Each half of the trip, (5,5) to
        // (10,9), takes 4 diagonals and 1 straight step: 56 + 10 = 66.
        int cout = 0;
        for (int i = 1; i < chemin.Count; i++)
        {
            Assert.False(chemin[i].X == 10 && chemin[i].Y <= 8);
            int dx = Math.Abs(chemin[i].X - chemin[i - 1].X), dy = Math.Abs(chemin[i].Y - chemin[i - 1].Y);
            // Consecutive nodes must be 8-neighbours, so no step may jump over a cell.
            Assert.True(dx <= 1 && dy <= 1);
            cout += dx + dy == 2 ? 14 : 10;
        }
        // par la case (10, 9) : 2 x (4 diagonales + 1 pas droit)
        Assert.Equal(132, cout);
    }

    // Notes MVP et défense d'un joueur sur deux matchs (GererRecompenses_DAO.InitialisationListStat) : moyennes des notes des deux lignes.
    [Fact]
    public void NotesMVPEtDefenseMoyennesSurDeuxMatchs()
    {
        // An in-memory database lives only as long as this connection, so each test gets a fresh,
        // empty schema.
        using (var c = new SQLiteConnection("Data Source=:memory:"))
        {
            c.Open();
            // Column defaults fix every other field, so the inserts give only what differs between
            // the two matches.
            new SQLiteCommand("CREATE TABLE DYN_stat(type_competition DEFAULT 0, id_championnat DEFAULT 0, id_equipe DEFAULT 3, id_joueur DEFAULT 8, match_id, pays_id DEFAULT 0, evaluation, balle_perdue DEFAULT 0, faute_provoquee DEFAULT 0, faute DEFAULT 0, interception, passe_decisive DEFAULT 0, contre, rebond_off DEFAULT 0, rebond_def, lf_reussi DEFAULT 0, lf_tente DEFAULT 0, trois_pts_reussi DEFAULT 0, trois_pts_tente DEFAULT 0, tir_reussi DEFAULT 0, tir_tente DEFAULT 0, points, minute DEFAULT 30, cinq_majeur DEFAULT 1);" +
                "INSERT INTO DYN_stat(match_id, points, evaluation, interception, contre, rebond_def) VALUES(1, 10, 10, 0, 0, 0), (2, 30, 20, 5, 2, 10)", c).ExecuteNonQuery();
            using (var r = new SQLiteCommand("SELECT * FROM DYN_stat ORDER BY match_id", c).ExecuteReader())
            {
                r.Read();
                // The constructor takes the first row, and Update folds in the second row, read in
                // match_id order.
                var stats = new StatistiquesMoyennes(r, 1);
                r.Read();
                stats.Update(r, 1);
                // (10 x 0.55 + 10 + 30 x 0.55 + 20) / 2 et (0.2 x 10 + 5 x 1.2 + 2 + 0.3 x 10 + 0.2 x 20) / 2
                Assert.Equal(26, stats.NoteMVP, 6);
                Assert.Equal(8.5, stats.NoteDefense, 6);
            }
        }
    }

    // Joueur.CalculValeurJoueur for a player of 2.15 m, average 12, at his one position: the height factor is that position's curve.
    static int ValeurAuPoste(byte poste)
    {
        var joueur = new Joueur();
        joueur.EtatCivil.Moyenne = 12;
        joueur.EtatCivil.Taille = 215;
        joueur.EtatCivil.Age = 27;
        // An aptitude of 100 is set at the given position only.
        joueur.Aptitudes.UpdateAptitude(poste, 100);
        return Convert.ToInt32(Joueur.CalculValeurJoueur(joueur));
    }

    [Fact]
    public void ValeurDUnJoueurSelonSonPoste()
    {
        // The expected position 5 value is the position 1 value scaled by the ratio of the two
        // positions' height curves at 215. The ±5 margin absorbs the integer rounding of both
        // values.
        double pivot = ValeurAuPoste(1) * Joueur.CalculCoeffTailleSurValeur(215, 5) / Joueur.CalculCoeffTailleSurValeur(215, 1);
        Assert.InRange(ValeurAuPoste(5), pivot - 5, pivot + 5);
    }

    // Scouting_SVC's weak free-throw item, without and with the competition it is measured against.
    [Fact]
    public void ItemFaibleAuxLancersFrancs()
    {
        // Only the third argument changes between the two items: 0 gives the plain key and 4 gives
        // the key with the _C1 suffix.
        Assert.Equal("SCOUTING_FREETHROW_BAD", new ItemScoutingFaibleAuxLFs(1, 20, 0).CleLoca);
        Assert.Equal("SCOUTING_FREETHROW_BAD_C1", new ItemScoutingFaibleAuxLFs(1, 20, 4).CleLoca);
    }

    // GenerationJoueur, as Generations_Joueurs_SVC builds the youth and free agents: each player's potential is drawn in the range given.
    [Fact]
    public void PotentielDesJoueursGeneresDansLaFourchette()
    {
        // The asserts expect five players with potential from 12 to 14, the same numbers passed
        // here.
        var generation = new GenerationJoueur(0, 1, 5, new Pays("Pays"), 255, 200, 8, 10, 18, 255, 0, 12, 14,
            1, 1, new RepartitionCouleurPeau(0, null), new List<Ville>(), new List<string> { "Paul" }, new List<string> { "Martin" });
        // The fixed seed makes the draws repeat on every run; there is one profile and the
        // hairstyle list is empty.
        List<Joueur> joueurs = generation.GenererTousLesJoueurs(new DateTime(2018, 7, 2), new Random(1), new List<ProfilJoueur> { new ProfilJoueur("PROFIL", 0) }, new List<Coiffure>());
        Assert.Equal(5, joueurs.Count);
        Assert.All(joueurs, j => Assert.InRange(j.Attributs.Attribut_potentiel, 12, 14));
    }

    // A phase read as Phases_SVC reads it, from a row that lacks columns: the phase still takes the round names read after it.
    [Fact]
    public void PhaseLueDUneLigneIncompletePrendSesNomsDeTours()
    {
        using (var c = new SQLiteConnection("Data Source=:memory:"))
        {
            c.Open();
            // The table has only four columns, far fewer than a full phase row.
            new SQLiteCommand("CREATE TABLE STA_competition_phase(id, id_competition, ordre, type_phase); INSERT INTO STA_competition_phase VALUES(4, 1, 1, 51)", c).ExecuteNonQuery();
            using (var r = new SQLiteCommand("SELECT * FROM STA_competition_phase", c).ExecuteReader())
            {
                r.Read();
                var phase = new PhasePlayoffs(r);
                // The 4 equals the phase row's id, and the 0 is the value looked up next.
                phase.AjouterNomTour(new CompetitionNomTour(1, 4, 0, "FINALE"));
                Assert.Equal("FINALE", phase.RechercherNomDuTour(0).CleLocalisation);
            }
        }
    }
}

[Collection("Connexion_Bdd")]
public class MetierMatchTests
{
    // The club's first match, built as Matchs_SVC.CreateMatchJoue builds it for a simulation.
    static MatchJoue PremierMatch()
    {
        JobsTests.NouvelleCarriere(3);
        CalendrierMatch game = Calendrier_SVC.RechercherProchainMatchEquipe(3);
        // The opponent's composition is built first, from whichever side is not club 3. The user's
        // composition is then built and passed to CreateMatchJoue.
        Tactiques_SVC.CreerComposition(game.EquipeHome == 3 ? game.EquipeAway : game.EquipeHome, game, true);
        var match = new MatchJoue(game, true);
        Assert.True(Matchs_SVC.CreateMatchJoue(match, game, 3, Tactiques_SVC.CreerComposition(3, game, false)));
        match.Score.Droite[0] = true;
        match.Score.Droite[1] = false;
        // Every player, coach and referee gets CoefficientScale 1 before the first tick.
        foreach (var h in match.Equipes.SelectMany(e => e.Joueurs.Cast<HumainMatch>().Append(e.Coach)).Concat(match.Arbitres)) h.CoefficientScale = 1;
        match.SimulerUnTick(1);
        return match;
    }

    // The end of a possession's shot clock (SimulerUnTickGererLeTemps's Fin24Secondes), then a block as Tir hands it over.
    [Fact]
    public void Fin24SecondesEtTirContre()
    {
        using (var jobs = new JobsTests())
        {
            MatchJoue match = PremierMatch();
            byte attaque = match.GetRangEquipeQuiALaBalle();
            // Moving time forward by exactly the remaining shot clock brings it to zero before the
            // end-of-possession action runs.
            match.Score.FairePasserLeTemps(match.Score.GetTempsRestant24Secondes());
            new Fin24Secondes(false, match).FaireFinAction();
            Assert.NotEqual(attaque, match.GetRangEquipeQuiALaBalle());
            // The reset clock is in the same units GetTempsRestant24Secondes reports:
            // DureePossession times 1000.
            Assert.Equal(match.Score.ReglesDuMatch.DureePossession * 1000, match.Score.GetTempsRestant24Secondes());

            byte defense = Match.GetEquipeAutre(match.GetRangEquipeQuiALaBalle());
            JoueurMatchJoue contreur = match.Equipes[defense].Joueurs[0];
            // The contre's pending stat carries one block for the defender. FaireFinAction must
            // credit it to both the player's and the team's totals.
            var contre = new TirContre(false, match) { JoueurQuiFaitLeContre = 1, RangEquipeDuJoueurQuiFaitLeContre = defense };
            contre.AjouterStatPending(new StatistiquesPendings { IdJoueur = contreur.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = defense, Stats = new StatistiquesJoueur(0) { Contres = 1 } });
            // Both counts are read before the action, so the asserts check an increase of exactly
            // one.
            int contres = contreur.Stats.Contres, contresEquipe = match.Equipes[defense].Stats.Contres;
            contre.FaireFinAction();
            Assert.Equal(contres + 1, contreur.Stats.Contres);
            Assert.Equal(contresEquipe + 1, match.Equipes[defense].Stats.Contres);
            jobs.AucuneErreur();
        }
    }
}
