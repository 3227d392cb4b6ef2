using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LibMETIER.Calendrier;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Tactiques;
using LibTRANSVERSE.Helper;
using UnityEngine;
using Xunit;

// Roster and tactics, pending offers, and search and shortlist, through the services their pages call, on a new career (JobsTests' set-up).
[Collection("Connexion_Bdd")]
public class PlayerJobsTests : IDisposable
{
    readonly JobsTests jobs = new JobsTests();

    public void Dispose() => jobs.Dispose();

    // TeamRosterController: the assistant's line-up for the next match, checked against the competition's rules, then one
    // player's role changed and saved.
    [Fact]
    public void EffectifCompositionDeLAssistantPuisUnRoleChange()
    {
        JobsTests.NouvelleCarriere(3);
        CalendrierMatch m = Calendrier_SVC.RechercherProchainMatchEquipe(3);
        Equipe equipe = Equipes_SVC.RechercherEquipeParId(3);
        List<CompositionEquipe> compo = Tactiques_SVC.CreerComposition(3, m, true);
        var regles = Competitions_SVC.RechercherCompetitionDepuisLesParametres(m.IdCompetition, m.Type_competition, m.Pays_id, equipe.Sexe);
        Assert.True(Tactiques_SVC.VerifierLaComposition(compo, regles, equipe.Sexe, true).Item1);
        CompositionEquipe c = compo.First(u => u.Role != 1);
        c.Role = 1;
        Tactiques_SVC.PersisterComposition(c);
        jobs.AucuneErreur();
        Assert.Equal(1, Tactiques_SVC.RechercherLesCompositionsDeLEquipe(3).Single(u => u.IdJoueur == c.IdJoueur).Role);
    }

    // SummaryTransfersController's Accept and Refuse buttons: two offers received for the user's players, one accepted and one
    // refused; the buyer then offers the player a contract, which he signs days later for the buyer, the fee paid to the club.
    // A loan offer received, accepted as the Accept button accepts it: the borrowing club holds his current contract. Its
    // Cancel button is in JobsTests.ContratOffrirAUnJoueurLibre.
    [Fact]
    public void OffresEnCoursAccepterRefuser()
    {
        JobsTests.NouvelleCarriere(3);
        int[] joueurs = Equipes_SVC.RechercherTousLesJoueursDeLEquipeEtDeLEquipeEspoir(3).Take(3).Select(j => j.EtatCivil.IdJoueur).ToArray();
        foreach (int j in joueurs.Take(2)) Transfert_SVC.UpdateObjetTransfert(new Transfert(500000, 3, j, 5, 0));
        Transfert_SVC.AccepterTransfertUser(Transfert_SVC.RechercherTransfertEnCoursParIdJoueurEtRecuEquipe(joueurs[0], 3).Id);
        Transfert_SVC.RefuserTransfertUser(Transfert_SVC.RechercherTransfertEnCoursParIdJoueurEtRecuEquipe(joueurs[1], 3).Id);
        jobs.AucuneErreur();
        ContratJoueur offre = Contrats_SVC.rechercherContratsPendingsJoueurEquipe(joueurs[0], 5);
        Assert.NotNull(offre);
        Assert.Equal(0, JobsTests.Compter("SELECT COUNT(*) FROM DYN_transfert WHERE idj = " + joueurs[1]));
        JobsTests.SimulerJusquA(() => JobsTests.Compter("SELECT COUNT(*) FROM DYN_contrat WHERE accepte <> 0 AND id_equipe = 5 AND id_joueur = " + joueurs[0]) == 0, 10);
        jobs.AucuneErreur();
        Assert.Equal(5, Joueurs_SVC.RechercherJoueurParId(joueurs[0]).EtatCivil.IdEquipe);
        Assert.Equal(offre.DateFinContrat, Contrats_SVC.RechercherContratJoueurEnCours(joueurs[0]).DateFinContrat);
        Assert.Equal(1, JobsTests.Compter("SELECT COUNT(*) FROM DYN_banque WHERE id_equipe = 3 AND prix = 500000"));

        Pret_SVC.InsertOrUpdate(new Pret(new DateTime(2019, 7, 1), 3, joueurs[2], 5));
        Pret_SVC.AccepterPretUser(Pret_SVC.RecherchePropositionPretRecueParEquipe(joueurs[2], 3).Id);
        jobs.AucuneErreur();
        Assert.Equal<int?>(5, Contrats_SVC.RechercherContratJoueurEnCours(joueurs[2])?.Id_equipe);
    }

    // The header's search (SearchController.init's player search on the words typed; GameController.DisplaySearch's page lists
    // as many players as its players tab counts, none for a name nobody has), then the shortlist button on a result.
    [Fact]
    public void RechercheDUnJoueurParSonNomPuisListeDeSuivi()
    {
        var jeu = AssetsTests.Demarrer();
        JobsTests.NouvelleCarriere(3);
        var trouves = Joueurs_SVC.RechercherTousLesJoueurs("Marc Larmont".Split(' ').RemoveDiacritics());
        Assert.All(trouves, j => Assert.Equal("Marc Larmont", j.EtatCivil.NomComplet));
        int id = trouves[0].EtatCivil.IdJoueur;
        Assert.Contains(1001, trouves.Select(j => j.EtatCivil.IdJoueur));
        jeu.DisplaySearch(null, null, "Marc Larmont");
        SearchController page = jeu.grid_centre.GetComponentInChildren<SearchController>();
        Func<int> compte = () => int.Parse(Regex.Match(page.tabcontrol_principal.TabObjects[0].Header, @"\((\d+)\)$").Groups[1].Value);
        Func<int> lignes = () => page.GetComponentsInChildren<SearchPlayerController>().Sum(l => l.dataGridView1.Rows.Count);
        Assert.Equal(trouves.Count, compte());
        Assert.Equal(compte(), lignes());
        jeu.DisplaySearch(null, null, "Zzyzx");
        page = jeu.grid_centre.GetComponentsInChildren<SearchController>().Last();
        Assert.Equal(0, compte());
        Assert.Equal(0, lignes());
        JoueursSuivis_SVC.ajouterJoueurSuivi(id);
        Assert.Contains(JoueursSuivis_SVC.rechercherTouslesObjetsJoueursSuivis(), j => j.EtatCivil.IdJoueur == id);
        JoueursSuivis_SVC.retirerJoueurSuivi(id);
        jobs.AucuneErreur();
        Assert.DoesNotContain(id, JoueursSuivis_SVC.rechercherTouslesJoueursSuivis());
    }

    // A player file (PlayerDetailsController, opened by GameController's player link), refilled as GameController refreshes
    // the page shown after a day: its contract tab holds one contract. Switched to another player (Update) while its report
    // tab, then its training tab, is shown (tabs wired as the Inspector does): the tab holds one control, built anew.
    [Fact]
    public void FicheDUnJoueurRafraichieSansDoublons()
    {
        var jeu = AssetsTests.Demarrer();
        JobsTests.NouvelleCarriere(3);
        List<int> joueurs = Equipes_SVC.RechercherEquipeParId(3).ListeJoueurs;
        jeu.afficher_joueur_detail_Hyperlink(null, null, joueurs[0]);
        var page = jeu.grid_centre.GetComponentInChildren<PlayerDetailsController>();
        jeu.RefreshPageDisplayed();
        PlayerLoop.Frame();
        Assert.Single(page.tabItem_contrat.GetComponentsInChildren<ContractPlayerController>(true));

        page.tabControl1.OnSelectionChanged.AddListener(page.tabControl1_SelectionChanged);
        GameObject[] onglets = { page.tabItem_rapport, page.tabitem_entrainement };
        for (int i = 0; i < onglets.Length; i++)
        {
            page.tabControl1.SelectTab(Array.FindIndex(page.tabControl1.TabObjects, t => t.TabObject == onglets[i]));
            Func<MonoBehaviour> controle = () => onglets[i].GetComponentsInChildren<MonoBehaviour>(true).Single(c => c is ReportScoutController || c is PlayerTrainingController);
            MonoBehaviour avant = controle();
            page.Update(joueurs[i + 1]);
            PlayerLoop.Frame();
            Assert.NotSame(avant, controle());
        }

        // His detailed statistics (PlayerDetailedStatisticsController) after one of the club's matches, refreshed the same
        // way: one checkbox for the one competition.
        JobsTests.Compter("INSERT INTO DYN_stat (id_joueur, id_equipe, match_id, id_championnat, type_competition, pays_id, minute) SELECT " + joueurs[0] + ", 3, match_id, competition_id, type_competition, pays_id, 20 FROM DYN_calendrier WHERE 3 IN (equipe_home, equipe_away) ORDER BY date LIMIT 1");
        jeu.afficher_statistiques_detaillees(null, null, joueurs[0]);
        var stats = jeu.grid_centre.GetComponentInChildren<PlayerDetailedStatisticsController>();
        jeu.RefreshPageDisplayed();
        PlayerLoop.Frame();
        Assert.Single(stats.grid_competitions.GetComponentsInChildren<ExtendedCheckbox>(true));
        jobs.AucuneErreur();
    }
}
