using System.Diagnostics;
using System.IO;
using System.Linq;
using LibBDD;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions.NBA;
using LibMETIER.Equipes.Clubs;
using LibSVC.Calendriers;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Equipes;
using Xunit;

// The audit's faults, each through the code the game runs for it
[Collection("Connexion_Bdd")]
public class FaultsTests
{
    // Job 19: SendTradeController's offers answered two days later: the traded player's running contract is his new team's,
    // the accepted trade stays as done (1) for the "trade done" message and the trades list, the refused one as refused (2).
    [Fact]
    public void TradesAcceptesEtRefusesGardesAvecLeContratDansLaNouvelleEquipe()
    {
        var jobs = new JobsTests();
        try
        {
            JobsTests.NouvelleCarriere(326);
            var fait = new Trade_NBA(326, 327, 0, 0, 0, 0, Partie_Memoire.DateActuelle, 0, 0);
            fait.ListeJoueurs.Add(new TradeJoueur_NBA(0, 1097, 0, 326, 327));
            fait.ListeJoueurs.Add(new TradeJoueur_NBA(0, 1110, 0, 327, 326));
            var refuse = new Trade_NBA(326, 327, 0, 0, 0, 0, Partie_Memoire.DateActuelle, 0, 0);
            refuse.ListeJoueurs.Add(new TradeJoueur_NBA(0, 0, Drafts_SVC.rechercherDraftPickFromIdtNouveaux(327)[0].id, 327, 326));
            ContratNBA_SVC.FaireUneNouvelleOffre(fait, null, 326);
            ContratNBA_SVC.FaireUneNouvelleOffre(refuse, null, 326);
            JobsTests.SimulerJusquA(() => false, 3);
            jobs.AucuneErreur();
            Assert.Equal(327, Contrats_SVC.RechercherContratJoueurEnCours(1097).Id_equipe);
            Assert.Equal(1, ContratNBA_SVC.rechercherTradeParId(fait.Id).Etat);
            Assert.Equal(2, ContratNBA_SVC.rechercherTradeParId(refuse.Id).Etat);
        }
        finally { jobs.Dispose(); }
    }

    // Job 5: the day's GestionContrats.MAJBesoinEquipe outside every recruitment period: an NBA team short of players sends no
    // signing offer for its needs (Send_NBA_Contrat_Normal needs a period) and logs no error.
    [Fact]
    public void BesoinsNbaHorsPeriodeDeRecrutementSansOffre()
    {
        var jobs = new JobsTests();
        try
        {
            JobsTests.NouvelleCarriere(326);
            Partie_Memoire.DateActuelle = Partie_Memoire.DateActuelle.AddYears(3);
            EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(327);
            foreach (int idj in equipe.ListeJoueurs.Take(13).ToList()) Contrats_SVC.LibererJoueur(idj);
            BesoinJoueurEquipe_SVC.AnalyseBesoinEnJoueurNBA(null, equipe, false);
            long offres = JobsTests.Compter("SELECT COUNT(*) FROM DYN_contrat");
            GestionContrats.MAJBesoinEquipe();
            jobs.AucuneErreur();
            Assert.Equal(offres, JobsTests.Compter("SELECT COUNT(*) FROM DYN_contrat"));
        }
        finally { jobs.Dispose(); }
    }

    // Jobs 0 and 3: the boot's main menu shows no tutorial window, and the load page clears a half-created career's file.
    [Fact]
    public void MenuPrincipalSansTutorielEtCarriereInacheveeSupprimee()
    {
        var jeu = AssetsTests.Demarrer();
        Assert.False(jeu.Tutoriels.gameObject.activeSelf);
        JobsTests.CopierLaBase("Inachevee");
        jeu.DisplayLoadCareer(null, null, null);
        Assert.False(File.Exists(Path.Combine(Connexion_Bdd.DossierSauvegarde, "Inachevee.pbmsave")));
    }

    // Job 7: the first match's pre-match start (GameController.lancer_match_click: InitPreGame's camera, arena and clock) goes
    // through to enabling the speed button; GameController's box-score link after a played match fills the two teams' player tables.
    [Fact]
    public void MatchEnDirectAvecSaVitesseEtFeuilleDeMatchRemplie()
    {
        var jeu = AssetsTests.Demarrer();
        JobsTests.NouvelleCarriere(3);
        var journal = new JobsTests.Journal();
        Trace.Listeners.Add(journal);
        jeu.lancer_match_click(Calendrier_SVC.RechercherProchainMatchEquipe(3));
        Trace.Listeners.Remove(journal);
        Assert.DoesNotContain(journal.Erreurs, e => e.Contains("InitPreGame"));
        JobsTests.SimulerJusquA(() => JobsTests.Compter("SELECT COUNT(*) FROM DYN_stat") > 0, 60);
        jeu.afficher_stats_Hyperlink(null, null, (int)JobsTests.Compter("SELECT match_id FROM DYN_stat LIMIT 1"));
        GameResultsController page = jeu.grid_centre.GetComponentInChildren<GameResultsController>();
        Assert.NotEmpty(page.dataGrid3.Rows);
        Assert.NotEmpty(page.dataGrid4.Rows);
    }

    // Job 9: the plays page opens with the court answering clicks (its handler places moves and starting positions).
    [Fact]
    public void EditeurDeSystemesLeTerrainRepondAuxClics()
    {
        var jeu = AssetsTests.Demarrer();
        jeu.afficher_systeme(null, null, null);
        Assert.NotNull(jeu.grid_centre.GetComponentInChildren<CreationPlayController>().canvas1.GetComponent<TerrainPlaysController>().Click);
    }
}
