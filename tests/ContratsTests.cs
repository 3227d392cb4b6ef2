using System;
using System.Data.SQLite;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsNBA;
using Xunit;

public class ContratsTests
{
    static ContratJoueurSimple Contrat(DateTime debut, DateTime fin) =>
        new ContratJoueurSimple(7, 12, 0, debut, fin, 5000, true, false, 2, 6, 0, 2, debut, liberation_relegation: true);

    [Fact]
    public void DatesEtDureeLuesCommeLesAppelants()
    {
        var c = Contrat(new DateTime(2024, 7, 2), new DateTime(2026, 7, 1));
        Assert.Equal(new object[] { (byte)2, (byte)7, (short)2024, (byte)1, (byte)7, (short)2026 },
            new object[] { c.Debut_jour, c.Debut_mois, c.Debut_annee, c.Fin_jour, c.Fin_mois, c.Fin_annee });
        Assert.Equal(24, c.Duree);
        Assert.Equal(60000, c.SalaireAnnuel);
        Assert.Equal(2, c.AnneeRestante(new DateTime(2024, 10, 1)));
        Assert.Equal(1, c.AnneeRestante(new DateTime(2026, 3, 1)));
        Assert.Equal(0, c.AnneeRestante(new DateTime(2026, 8, 1)));

        c.Fin_annee++;
        Assert.Equal(new DateTime(2027, 7, 1), c.DateFinContrat);
        c.SalaireAnnuel = 120000;
        Assert.Equal(10000, c.Salaire);
    }

    [Fact]
    public void EspoirEtPigisteSansFinAvantSignature()
    {
        var debut = new DateTime(2024, 9, 1);
        var e = new ContratJoueurEspoir(7, 12, 0, debut, 0, 7, 6, 0, 2, debut);
        Assert.True(e.DateDebutContrat > e.DateFinContrat);
        Assert.Equal((byte)ContratJoueur.TypeStatutContrat.ESPOIRS, e.TypeContrat);
        var p = new ContratJoueurPigisteMedical(8, 12, 0, debut, 900, false, false, 0, 2, debut, 31, ContratJoueur.CONTRAT_PIGISTE_MEDICAL);
        Assert.Equal(31, p.Clause_liberatoire);
        Assert.True(p.DateDebutContrat > p.DateFinContrat);
    }

    [Fact]
    public void LigneDeLaBaseDonneLeBonContratEtSonEtat()
    {
        using (var c = new SQLiteConnection("Data Source=:memory:"))
        {
            c.Open();
            new SQLiteCommand("CREATE TABLE DYN_contrat(id INTEGER PRIMARY KEY, id_joueur, id_equipe, debut_jour, debut_mois, debut_annee, fin_jour, fin_mois, fin_annee, salaire, voiture, logement, statut, responsabilite, promesse, accepte, emission_jour, emission_mois, emission_annee, prime, victoire_championnat, victoire_coupe, clause_liberatoire, liberation_non_qualification_europe, liberation_relegation, augmentation_annuelle, exceptionNBA, type_contrat, type_negociation, id_besoin_associe);" +
                "INSERT INTO DYN_contrat VALUES(1, 8, 12, 2, 7, 2024, 1, 7, 2025, 900, 0, 1, 7, 6, 0, 0, 1, 7, 2024, 0, 0, 0, 31, 0, 0, 0, 0, 3, 0, 0);" +
                "INSERT INTO DYN_contrat VALUES(2, 9, 12, 2, 7, 2024, 1, 7, 2027, 80000, 0, 0, 2, 1, 3, 1, 1, 7, 2024, 0, 0, 0, 0, 0, 0, 2.5, 28, " + (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ROOKIE_SCALE + ", 0, 0);" +
                "CREATE TABLE DYN_contrat_coach(id INTEGER PRIMARY KEY, id_coach, id_equipe, debut_jour, debut_mois, debut_annee, fin_jour, fin_mois, fin_annee, salaire, accepte, emission_jour, emission_mois, emission_annee, prime, victoire_championnat, victoire_coupe, type_contrat);" +
                "INSERT INTO DYN_contrat_coach VALUES(1, 4, 60001, 1, 7, 2024, 1, 7, 2026, 3000, 0, 1, 7, 2024, 0, 0, 0, 1)", c).ExecuteNonQuery();
            using (var r = new SQLiteCommand("SELECT * FROM DYN_contrat ORDER BY id", c).ExecuteReader())
            {
                r.Read();
                var p = Assert.IsType<ContratJoueurPigisteMedical>(ContratJoueur.CreerUneInstanceDeContrat(r));
                Assert.Equal(31, p.IdJoueurBlesse);
                Assert.Equal((byte)ContratJoueur.eContratsAccepte.SIGNE, p.Accepte);
                Assert.True(p.Logement);
                r.Read();
                var n = Assert.IsType<Contrat_Rookie_scale>(ContratJoueur.CreerUneInstanceDeContrat(r));
                Assert.Equal((byte)ContratJoueur.eContratsAccepte.DEJA_SIGNE, n.Accepte);
                Assert.Equal(36, n.Duree);
                Assert.Equal(2.5f, n.Augmentation_annuelle);
            }
            using (var r = new SQLiteCommand("SELECT * FROM DYN_contrat_coach", c).ExecuteReader())
            {
                r.Read();
                var cc = Assert.IsType<ContratCoachInternational>(ContratCoach.RetournerUneInstanceDeContratCoach(r));
                Assert.Equal(new DateTime(2026, 7, 1), cc.DateFinContrat);
                Assert.Equal((byte)ContratCoach.ContratTypage.COACH_INTERNATIONAL, cc.TypeContrat);
            }
        }
    }
}
