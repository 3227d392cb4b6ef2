/*
 * Checks the data access classes against a private copy of the bundled database. xUnit builds a
 * new instance for each test, so each test's constructor copies the database into a new temporary
 * save folder, opens it and reads a player id. Dispose then ends the career. Most tests write rows
 * and read them back through the same DAOs, so one test covers both the write and the lookup.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Options;
using LibDAO.Calendriers;
using LibDAO.Contrats;
using LibDAO.Equipes.Clubs;
using LibDAO.Joueurs;
using LibDAO.Journals;
using LibDAO.Scouting;
using LibMETIER.Calendrier;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Journal;
using LibMETIER.Scouting;
using Xunit;

[Collection("Connexion_Bdd")]
public class DaoTests : IDisposable
{
    /// <summary>
    /// Lowest id_joueur among contracts with accepte = 0, read from this test's copy. Tests use it
    /// as a player with a current contract.
    /// </summary>
    readonly int idJoueur;

    public DaoTests()
    {
        Options_CONSTANTES.dossierMesDocuments = Path.Combine(Path.GetTempPath(), "dao-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Connexion_Bdd.DossierSauvegarde);
        // File.Copy throws if the target exists; the GUID-named folder makes every run's target
        // new.
        File.Copy(Path.Combine(Connexion_Bdd.FOLDER_LOCAL_DATABASE, "BM_database.pbmsave"), Path.Combine(Connexion_Bdd.DossierSauvegarde, "Dao.pbmsave"));
        // Must come before the query below, which runs on the connection this opens.
        Connexion_Bdd.MettreString("Dao");
        idJoueur = Convert.ToInt32(new SQLiteCommand("SELECT MIN(id_joueur) FROM DYN_contrat WHERE accepte=0", Connexion_Bdd.getCurrentSQLiteConnection().Item1).ExecuteScalar());
    }

    public void Dispose() => Connexion_Bdd.quitterLaPartie(false);

    [Fact]
    public void JoueurEcritPuisRelu()
    {
        var joueur = Joueurs_DAO.RechercherJoueurComplet(idJoueur, new DateTime(2017, 7, 1));
        Joueurs_DAO.AjouterJoueur(joueur);
        // AjouterJoueur leaves a new id on the object, so the reread reaches the written row, not
        // the original.
        Assert.NotEqual(idJoueur, joueur.EtatCivil.IdJoueur);
        var relu = Joueurs_DAO.RechercherJoueurComplet(joueur.EtatCivil.IdJoueur, new DateTime(2017, 7, 1));
        Assert.Equal(joueur.EtatCivil.Joueur_nom, relu.EtatCivil.Joueur_nom);
        // Compared to 3 decimal places, to allow for rounding when the value is stored.
        Assert.Equal(joueur.EtatCivil.Moyenne, relu.EtatCivil.Moyenne, 3);
    }

    [Fact]
    public void ContratEcritPuisRelu()
    {
        var contrat = Contrats_DAO.RechercherContratJoueurEnCours(idJoueur);
        // Id 0 makes the write a new contract. The reread uses the Id that the write leaves on the
        // object.
        contrat.Id = 0;
        contrat.Salaire = 12345;
        Contrats_DAO.PersistContratJoueur(contrat);
        var relu = Contrats_DAO.RechercherContratJoueurById(contrat.Id);
        Assert.Equal(idJoueur, relu.Id_joueur);
        Assert.Equal(12345, relu.Salaire);
    }

    [Fact]
    public void MatchDuCalendrierEcritPuisRelu()
    {
        var match = new CalendrierMatch(999, 1, 2, 0, new DateTime(2017, 10, 3, 20, 0, 0), 0, 0, 0, 0, 4, 0, 7);
        Calendrier_DAO.PersisterUnMatch(match);
        // Championship 999 holds only this match in the copy, or Single would throw.
        var relu = Calendrier_DAO.RechercherMatchParChampionnat(999).Single();
        Assert.Equal(match.IdMatch, relu.IdMatch);
        Assert.Equal(new DateTime(2017, 10, 3, 20, 0, 0), relu.DateDuMatch);
        Assert.Equal(4, relu.Journee);
    }

    [Fact]
    public void RapportDObservationDeChaqueEquipe()
    {
        Scouting_DAO.PersisterUnRapportDObservation(new RapportScouting { IdJoueur = idJoueur, IdEquipe = 1, DateRapport = new DateTime(2017, 10, 1), Salaire = 1000 });
        Scouting_DAO.PersisterUnRapportDObservation(new RapportScouting { IdJoueur = idJoueur, IdEquipe = 2, DateRapport = new DateTime(2017, 10, 2), Salaire = 2000 });
        // Two reports for the same player, one per team. Each team's lookup must return its own
        // report, not the latest.
        Assert.Equal(1000, Scouting_DAO.RechercherLeRapportDunJoueur(idJoueur, 1).Salaire);
        Assert.Equal(2000, Scouting_DAO.RechercherLeRapportDunJoueur(idJoueur, 2).Salaire);
    }

    [Fact]
    public void OffreDUneEquipeAUnCoach()
    {
        var d = new DateTime(2017, 7, 1);
        Contrats_DAO.PersistContratCoach(new ContratCoachClub(1, 2, d, d.AddYears(2), 5000, (byte)Contrat.eContratsAccepte.SIGNE, d, 0, 0, 0));
        Contrats_DAO.PersistContratCoach(new ContratCoachClub(1, 3, d, d.AddYears(2), 5000, (byte)Contrat.eContratsAccepte.A_SIGNER, d, 0, 0, 0));
        // The signed contract is not an offer; only the one still to sign is returned for team 3.
        Assert.Null(Contrats_DAO.RechercherPropositionEquipePourCoach(1, 2, 0));
        Assert.Equal(3, Contrats_DAO.RechercherPropositionEquipePourCoach(1, 3, 0).Id_equipe);
    }

    [Fact]
    public void InterviewsDesMatchsDesEquipesDuChampionnat()
    {
        var d = new DateTime(2017, 10, 3, 20, 0, 0);
        var ligue = new CalendrierMatch(1, 1, 2, 0, d, 0, 0, 0, 0, 4, 0, 7);
        var dehors = new CalendrierMatch(2, 401, 1, 0, d, 0, 0, 0, 0, 4, 0, 7);
        Calendrier_DAO.PersisterUnMatch(ligue);
        Calendrier_DAO.PersisterUnMatch(dehors);
        Interview_DAO.persisterInterview(new Interview { id_match = ligue.IdMatch, date = d, type_interview = "", id_titre_interview = "" });
        Interview_DAO.persisterInterview(new Interview { id_match = dehors.IdMatch, date = d, type_interview = "", id_titre_interview = "" });
        var interviews = Interview_DAO.recupererInterviewChampionnatEntreDeuxDates(d.AddDays(-1), d.AddDays(1), 1);
        // Both matches' interviews must come back for championship 1, though the second match's
        // first team id is 401. Order is ignored.
        Assert.Equal(new[] { ligue.IdMatch, dehors.IdMatch }.OrderBy(i => i), interviews.Select(i => i.id_match).OrderBy(i => i));
    }

    [Fact]
    public void RecettesDUnMoisDeLAnneeDemandee()
    {
        Banque_DAO.addTransactionBancaire(new Banque(1, 5, 1000, 1, 3, 2018, true, 0));
        Banque_DAO.addTransactionBancaire(new Banque(1, 5, 2000, 1, 3, 2019, true, 0));
        // Same team, month and amount type in 2018 and 2019. Only the 2018 receipt of 1000 must be
        // returned.
        Assert.Equal(new[] { 1000 }, Banque_DAO.RechercheTransactionsBancairesMensuelPositiveByIdEquipe(1, 3, 2018, true).Select(b => b.Prix));
    }
}
