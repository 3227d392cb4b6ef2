using System.IO;
using System.Linq;
using LibBDD;
using LibDAO.Contrats;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes.Clubs;
using LibSVC.Contrats;
using LibSVC.Equipes;
using Xunit;

// The audit's faults, each through the code the game runs for it
[Collection("Connexion_Bdd")]
public class FaultsTests
{
    // The day's GestionContrats.MAJBesoinEquipe outside every recruitment period: an NBA team short of players, its needs
    // waiting for players, searches, sends no signing offer (Send_NBA_Contrat_Normal needs a period), logs no error and asks
    // for a fresh analysis of its needs.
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
            Assert.Contains(327, BesoinJoueurEquipe_DAO.RechercherToutesLesEquipesEnRechercheDeJoueurs());
            Assert.DoesNotContain(327, BesoinJoueurEquipe_DAO.RechercherToutesLesEquipesEnBesoinDAnalyse());
            long offres = JobsTests.Compter("SELECT COUNT(*) FROM DYN_contrat");
            GestionContrats.MAJBesoinEquipe();
            jobs.AucuneErreur();
            Assert.Equal(offres, JobsTests.Compter("SELECT COUNT(*) FROM DYN_contrat"));
            Assert.Contains(327, BesoinJoueurEquipe_DAO.RechercherToutesLesEquipesEnBesoinDAnalyse());
        }
        finally { jobs.Dispose(); }
    }

    // The boot's main menu shows no tutorial window, and the load page clears a half-created career's file.
    [Fact]
    public void MenuPrincipalSansTutorielEtCarriereInacheveeSupprimee()
    {
        var jeu = AssetsTests.Demarrer();
        Assert.False(jeu.Tutoriels.gameObject.activeSelf);
        JobsTests.CopierLaBase("Inachevee");
        jeu.DisplayLoadCareer(null, null, null);
        Assert.False(File.Exists(Path.Combine(Connexion_Bdd.DossierSauvegarde, "Inachevee.pbmsave")));
    }
}
