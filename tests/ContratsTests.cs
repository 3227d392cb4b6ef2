/*
 * Checks that contract rows read from a database become the right contract classes with their
 * derived state, using an in-memory SQLite base built here, and checks the salary a Non-Bird
 * exception settles on. Each factory reads the row its SQLiteDataReader is on, so Read comes
 * before every call.
 */
using System;
using System.Data.SQLite;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsNBA;
using LibMETIER.Contrats.ExceptionNBA;
using Xunit;

public class ContratsTests
{
    [Fact]
    public void LigneDeLaBaseDonneLeBonContratEtSonEtat()
    {
        using (var c = new SQLiteConnection("Data Source=:memory:"))
        {
            c.Open();
            // Columns carry no declared types, as SQLite allows, and the INSERT values are
            // positional, in the order of the CREATE list.
            new SQLiteCommand("CREATE TABLE DYN_contrat(id INTEGER PRIMARY KEY, id_joueur, id_equipe, debut_jour, debut_mois, debut_annee, fin_jour, fin_mois, fin_annee, salaire, voiture, logement, statut, responsabilite, promesse, accepte, emission_jour, emission_mois, emission_annee, prime, victoire_championnat, victoire_coupe, clause_liberatoire, liberation_non_qualification_europe, liberation_relegation, augmentation_annuelle, exceptionNBA, type_contrat, type_negociation, id_besoin_associe);" +
                "INSERT INTO DYN_contrat VALUES(1, 8, 12, 2, 7, 2024, 1, 7, 2025, 900, 0, 1, 7, 6, 0, 0, 1, 7, 2024, 0, 0, 0, 31, 0, 0, 0, 0, 3, 0, 0);" +
                "INSERT INTO DYN_contrat VALUES(2, 9, 12, 2, 7, 2024, 1, 7, 2027, 80000, 0, 0, 2, 1, 3, 1, 1, 7, 2024, 0, 0, 0, 0, 0, 0, 2.5, 28, " + (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ROOKIE_SCALE + ", 0, 0);" +
                "CREATE TABLE DYN_contrat_coach(id INTEGER PRIMARY KEY, id_coach, id_equipe, debut_jour, debut_mois, debut_annee, fin_jour, fin_mois, fin_annee, salaire, accepte, emission_jour, emission_mois, emission_annee, prime, victoire_championnat, victoire_coupe, type_contrat);" +
                "INSERT INTO DYN_contrat_coach VALUES(1, 4, 60001, 1, 7, 2024, 1, 7, 2026, 3000, 0, 1, 7, 2024, 0, 0, 0, 1)", c).ExecuteNonQuery();
            using (var r = new SQLiteCommand("SELECT * FROM DYN_contrat ORDER BY id", c).ExecuteReader())
            {
                r.Read();
                // Row 1, with type_contrat 3, gives a medical replacement contract: its injured
                // player's id comes from the clause_liberatoire column (31), accepte 0 reads as
                // SIGNE and logement 1 as true.
                var p = Assert.IsType<ContratJoueurPigisteMedical>(ContratJoueur.CreerUneInstanceDeContrat(r));
                Assert.Equal(31, p.IdJoueurBlesse);
                Assert.Equal((byte)ContratJoueur.eContratsAccepte.SIGNE, p.Accepte);
                Assert.True(p.Logement);
                r.Read();
                // Row 2: accepte 1 reads as DEJA_SIGNE, and 2 July 2024 to 1 July 2027 gives a
                // duration of 36.
                var n = Assert.IsType<Contrat_Rookie_scale>(ContratJoueur.CreerUneInstanceDeContrat(r));
                Assert.Equal((byte)ContratJoueur.eContratsAccepte.DEJA_SIGNE, n.Accepte);
                Assert.Equal(36, n.Duree);
                Assert.Equal(2.5f, n.Augmentation_annuelle);
            }
            using (var r = new SQLiteCommand("SELECT * FROM DYN_contrat_coach", c).ExecuteReader())
            {
                r.Read();
                // type_contrat 1 picks the international coach contract, and its end date is built
                // from fin_annee, fin_mois and fin_jour (2026, 7, 1).
                var cc = Assert.IsType<ContratCoachInternational>(ContratCoach.RetournerUneInstanceDeContratCoach(r));
                Assert.Equal(new DateTime(2026, 7, 1), cc.DateFinContrat);
                Assert.Equal((byte)ContratCoach.ContratTypage.COACH_INTERNATIONAL, cc.TypeContrat);
            }
        }
    }

    // Non-Bird exception of a player whose minimum (800) is above his previous salary (500): the offer stays at 120 % of the minimum.
    [Fact]
    public void ExceptionNonBirdAuMoinsLeMinimumDuJoueur()
    {
        var exception = new NonBird_Exception(500, 800, 5000);
        // 120 % of 800 is 960, returned both for an ask of 2000 above it and for one of 700 below
        // it, each with a Random seeded at 1.
        Assert.Equal(960, exception.VerifSalaire(2000, new Random(1)));
        Assert.Equal(960, exception.VerifSalaire(700, new Random(1)));
    }
}
