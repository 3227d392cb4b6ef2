/*
 * Checks Connexion_Bdd against small save files built here: the one connection it hands out, a
 * committed transaction that reaches the file only when the game is saved, a switch to another
 * career, and leaving without saving. Connexion_Bdd keeps static state, so the shared xUnit
 * collection stops these tests running alongside the others in it.
 */
using System;
using System.Data.SQLite;
using System.IO;
using LibBDD;
using LibCONSTANTES.Options;
using LibTRANSVERSE.Helper;
using Xunit;

[Collection("Connexion_Bdd")]
public class BddTests
{
    public BddTests()
    {
        // xUnit builds a new instance for each test, so each test gets its own temporary documents
        // folder before the save folder is created.
        Options_CONSTANTES.dossierMesDocuments = Path.Combine(Path.GetTempPath(), "bdd-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Connexion_Bdd.DossierSauvegarde);
    }

    static void CreerPartie(string nom, string equipe)
    {
        // A save file with only a DYN_equipe table and one team row, which is all the checks below
        // read.
        using (var c = new SQLiteConnection("Data Source=" + Path.Combine(Connexion_Bdd.DossierSauvegarde, nom + ".pbmsave")))
        {
            c.Open();
            new SQLiteCommand("CREATE TABLE DYN_equipe(id_equipe INTEGER PRIMARY KEY, nom_equipe TEXT)", c).ExecuteNonQuery();
            var cmd = new SQLiteCommand("INSERT INTO DYN_equipe(nom_equipe) VALUES(@n)", c);
            cmd.Parameters.AddWithValue("@n", equipe);
            cmd.ExecuteNonQuery();
        }
    }

    static long Compter(SQLiteConnection c) => (long)new SQLiteCommand("SELECT COUNT(*) FROM DYN_equipe", c).ExecuteScalar();

    [Fact]
    public void ConnexionTransactionSauvegardeEtChangementDeCarriere()
    {
        CreerPartie("Carriere", "Lyon");
        CreerPartie("Autre", "Pau");
        Connexion_Bdd.MettreString("Carriere");
        // The first call opens the career (Item2 true); the second returns the same connection
        // with Item2 false.
        DatabaseInfos a = Connexion_Bdd.getCurrentSQLiteConnection(), b = Connexion_Bdd.getCurrentSQLiteConnection();
        Assert.True(a.Item2);
        Assert.False(b.Item2);
        Assert.Same(a.Item1, b.Item1);

        var tr = Connexion_Bdd.CommencerTransaction();
        new SQLiteCommand("INSERT INTO DYN_equipe(nom_equipe) VALUES('Nancy')", a.Item1).ExecuteNonQuery();
        Connexion_Bdd.CommiterTransaction(tr);
        // The commit reaches the open connection only: the file still holds 1 row until
        // SauvegarderPartie makes it 2.
        using (var c = Connexion_Bdd.ProvisoireDocument("Carriere")) Assert.Equal(1, Compter(c));
        Connexion_Bdd.SauvegarderPartie();
        using (var c = Connexion_Bdd.ProvisoireDocument("Carriere")) Assert.Equal(2, Compter(c));

        Connexion_Bdd.MettreString("Autre");
        var d = Connexion_Bdd.getCurrentSQLiteConnection();
        Assert.Equal("Pau", new SQLiteCommand("SELECT nom_equipe FROM DYN_equipe", d.Item1).ExecuteScalar());
        Assert.False(Connexion_Bdd.IsOpenDatabaseCrypted);
        Connexion_Bdd.quitterLaPartie(false);
    }

    [Fact]
    public void QuitterSansSauvegarderAbandonneLesModifications()
    {
        // These asserts tie a compressed team name to IsOpenDatabaseCrypted being true; after
        // leaving with false, the deleted row is still in the file.
        CreerPartie("Carriere", String_Utils.CompressString("Lyon"));
        Connexion_Bdd.MettreString("Carriere");
        var a = Connexion_Bdd.getCurrentSQLiteConnection();
        Assert.True(Connexion_Bdd.IsOpenDatabaseCrypted);
        new SQLiteCommand("DELETE FROM DYN_equipe", a.Item1).ExecuteNonQuery();
        Connexion_Bdd.quitterLaPartie(false);
        Assert.False(Connexion_Bdd.IsPartieLoaded());
        using (var c = Connexion_Bdd.ProvisoireDocument("Carriere")) Assert.Equal(1, Compter(c));
    }
}
