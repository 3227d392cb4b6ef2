using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LibBDD;
using LibCONSTANTES.IHM;
using LibCONSTANTES.Options;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using UnityEngine;
using Xunit;
using static AssetsTests;

// Pages of the game booted in the engine stand-in, driven through their handlers.
[Collection("Connexion_Bdd")]
public class PagesTests : IDisposable
{
    readonly GameController jeu;

    public PagesTests()
    {
        Options_CONSTANTES.dossierMesDocuments = Path.Combine(Path.GetTempPath(), "pages-" + Guid.NewGuid().ToString("N"));
        jeu = (GameController)PlayerLoop.Boot(typeof(GameController));
        Frames(() => jeu.grid_centre.GetComponentsInChildren<HomeController>().Length > 0);
    }

    public void Dispose() => Connexion_Bdd.quitterLaPartie(false);

    static T Trouver<T>() where T : Component => PlayerLoop.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).FirstOrDefault();

    // A text (destroyed, not pooled) holding a row that holds a cell: the row and the cell go back to their pools once each.
    [Fact]
    public void DetruireRendLesDescendantsPoolesUneFois()
    {
        PrefabCreationController prefabs = jeu.Prefabs;
        Queue<GameObject> cellules = prefabs.poolDictionary["CellText"].ListPooledObjects;
        GameObject texte = prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText);
        GameObject ligne = prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.RowDatagrid);
        GameObject cellule = prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.CellText);
        ligne.transform.SetParent(texte.transform);
        cellule.transform.SetParent(ligne.transform);
        int avant = cellules.Count;

        prefabs.DestroyPooledObject(texte);

        Assert.Equal(avant + 1, cellules.Count);
        Assert.Equal(1, cellules.Count(c => c == cellule));
        Assert.Equal(1, prefabs.poolDictionary["RowDatagrid"].ListPooledObjects.Count(l => l == ligne));
        Assert.False(texte.activeSelf);
        Assert.DoesNotContain(texte, prefabs.poolDictionary["ExtendedText"].ListPooledObjects);
    }

    // Draft day of an NBA career (the draft events: entrants on 15 June, lottery on 20 June; SimulerLaDraft's control):
    // the user's pick made by the service's choice (ChoiceUserDraftController), then the other teams' picks to the last one.
    [Fact]
    public void LaDraftVaJusquAuDernierChoixApresCeluiDeLUtilisateur()
    {
        JobsTests.NouvelleCarriere(326);
        Drafts_SVC.GenererJoueursInscritsALaDraft(44);
        Drafts_SVC.GenererTirageAuSortDraft(44, true);
        Partie_Memoire.DateActuelle = Drafts_SVC.RechercherLaDateDeLaProchaineDraft(Competitions_SVC.RechercherCompetitionParId(44));
        int nb = Math.Min(60, Drafts_SVC.RechercherJoueursInscritsALaDraft(44, Partie_Memoire.DateActuelle.Year).Count);
        IHM_Memoire.AjouterUnControleAAfficher(IHM_CONSTANTES.AfficherLaDraft, 44);
        ControlsToDisplay.GererLesControlesAAfficher();
        SimulationDraftController draft = Trouver<SimulationDraftController>();

        int choix = 0;
        for (int i = 0; i < 5000 && !draft.button_continuer.gameObject.activeSelf; i++)
        {
            PlayerLoop.Frame();
            ChoiceUserDraftController fenetre = Trouver<ChoiceUserDraftController>();
            if (fenetre == null) continue;
            choix++;
            fenetre.button3_Click();
        }

        Assert.True(draft.button_continuer.gameObject.activeInHierarchy);
        Assert.Equal(Drafts_SVC.RechercherDraftPicks(44, Partie_Memoire.DateActuelle.Year).Count(p => p.idt == 326), choix);
        Assert.Equal(nb, draft._Data.Count);
        // All 60 picks saved with their players, each sent his contract by the drafting team; the season's end (25 June, the
        // day after the draft) keeps them.
        int annee = Partie_Memoire.DateActuelle.Year;
        string choisis = "SELECT COUNT(*) FROM DYN_draft_pick WHERE annee = " + annee + " AND joueur_choisi IN (SELECT joueur_id FROM DYN_joueur)";
        Assert.Equal(60, JobsTests.Compter("SELECT COUNT(*) FROM DYN_draft_pick WHERE annee = " + annee));
        Assert.Equal(60, JobsTests.Compter(choisis));
        Assert.Equal(nb, JobsTests.Compter("SELECT COUNT(*) FROM DYN_contrat c JOIN DYN_draft_pick p ON c.id_joueur = p.joueur_choisi AND c.id_equipe = p.idt AND c.accepte = 0"));
        JobsTests.SimulerJusquA(() => Partie_Memoire.DateActuelle.Date > new DateTime(annee, 6, 25), 2);
        Assert.Equal(new DateTime(annee, 6, 26), Partie_Memoire.DateActuelle.Date);
        Assert.Equal(60, JobsTests.Compter(choisis));
    }

    // Career options (OptionsCareerController): club offers ignored and autosave never, saved into the career.
    [Fact]
    public void OptionsDeLaCarriereEnregistreesDansLaSauvegarde()
    {
        JobsTests.NouvelleCarriere(3);
        jeu.afficher_option_partie(null, null, null);
        OptionsCareerController page = Trouver<OptionsCareerController>();
        page.checkBox_ignore_club_offers.IsChecked = true;
        page.combobox_frequence_autosave.SelectedIndex = 0;
        page.button1_MouseDown();

        Assert.Equal(1, JobsTests.Compter("SELECT avoid_club_offers FROM DYN_param_partie"));
        Assert.Equal(0, JobsTests.Compter("SELECT frequence_auto_save FROM DYN_param_partie"));
    }

    // Finances (TeamFinancesController), after the month's bank run (Banque_SVC.FaireBanque, on the first of a month):
    // the club's budget and the balance of its transactions, as in the save.
    [Fact]
    public void FinancesBudgetEtBilanDuClub()
    {
        JobsTests.NouvelleCarriere(3);
        LibSVC.Equipes.Clubs.Banque_SVC.FaireBanque();
        jeu.afficher_finances(null, null, 3);
        TeamFinancesController page = Trouver<TeamFinancesController>();

        Func<ExtendedTextController, long> somme = t => long.Parse(Regex.Replace(t.Text, "[^0-9-]", ""));
        Assert.NotEqual(0, JobsTests.Compter("SELECT COUNT(*) FROM DYN_banque WHERE id_equipe = 3"));
        Assert.Equal(JobsTests.Compter("SELECT SUM(prix) FROM DYN_banque WHERE id_equipe = 3"), somme(page.valeur_balance));
        Assert.Equal(JobsTests.Compter("SELECT budget_actuel FROM DYN_budget WHERE id_equipe = 3"), somme(page.textBlock_budget_actuel_prix));

        // "Show the details" with every category filter ticked (as the page opens): one row a group, staff wages among them,
        // adding up to the balance.
        page.filtre_Click();
        page.radio_details.IsChecked = true;
        page.radio_defaites_Checked(true);
        page.BoutonValider_Click();
        Assert.NotEqual(0, JobsTests.Compter("SELECT COUNT(*) FROM DYN_banque WHERE id_equipe = 3 AND type BETWEEN 19 AND 24"));
        // Other clubs' staff wages are paid in their budget without bank lines (Staff_SVC books them for the user's club only).
        Assert.Equal(0, JobsTests.Compter("SELECT COUNT(*) FROM DYN_banque WHERE id_equipe <> 3 AND type BETWEEN 19 AND 24"));
        Assert.Equal(JobsTests.Compter("SELECT COUNT(*) FROM (SELECT DISTINCT type, complement, fait FROM DYN_banque WHERE id_equipe = 3)"), page._Data.Count);
        Assert.Equal(somme(page.valeur_balance), page._Data.Sum(l => (long)l.Prix));

        // In another currency (job 4's option) each row shows its amount converted once, in the details as in the summary.
        Func<string, long> nombre = t => long.Parse(Regex.Replace(t, "[^0-9-]", ""));
        var euro = LibMEMOIRE.Options.Options_Memoire.Params.DevisePartie;
        LibMEMOIRE.Options.Options_Memoire.Params.DevisePartie = LibCONSTANTES.Devises.Devises_CONSTANTES.GetDevise(LibCONSTANTES.Devises.Devises_CONSTANTES.DEVISE_US_DOLLAR);
        try
        {
            page.filtre_Click();
            page.radio_defaites_Checked(true);
            page.BoutonValider_Click();
            long total = (long)LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(JobsTests.Compter("SELECT SUM(prix) FROM DYN_banque WHERE id_equipe = 3"));
            Assert.InRange(page._Data.Sum(l => nombre(l.PrixStr)) - total, -page._Data.Count, page._Data.Count);

            page.filtre_Click();
            page.radio_details.IsChecked = false;
            page.radio_defaites_Checked(false);
            page.BoutonValider_Click();
            double salairesStaff = JobsTests.Compter("SELECT SUM(prix) FROM DYN_banque WHERE id_equipe = 3 AND type BETWEEN 18 AND 24");
            Assert.Equal((long)LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(salairesStaff, 2), nombre(page._Data[1].PrixStr));
        }
        finally
        {
            LibMEMOIRE.Options.Options_Memoire.Params.DevisePartie = euro;
        }

        // An NBA club whose yearly payroll passes the tax line by about 1,200,000 € (first band) owes 1.5 times the overrun.
        Connexion_Bdd.quitterLaPartie(false);
        File.Delete(Path.Combine(Connexion_Bdd.DossierSauvegarde, "Carriere.pbmsave"));
        JobsTests.NouvelleCarriere(326);
        int joueur = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(326).ListeJoueurs[0];
        int hausse = (int)((LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.LUXURY_TAX + 1200000 - LibSVC.Equipes.Clubs.Budgets_SVC.RechercherSalaireParEquipe(326, true, false) * 12) / 12);
        JobsTests.Compter("UPDATE DYN_contrat SET salaire = salaire + " + hausse + " WHERE id = " + LibSVC.Contrats.Contrats_SVC.RechercherContratJoueurEnCours(joueur).Id);
        int depassement = LibSVC.Contrats.ContratNBA_SVC.DeCombienOnDepasseLaLuxuryTaxe(LibSVC.Equipes.Clubs.Budgets_SVC.RechercherSalaireParEquipe(326, true, false) * 12);
        jeu.afficher_finances(null, null, 326);
        TeamFinancesController nba = jeu.grid_centre.GetComponentsInChildren<TeamFinancesController>().Last();
        Assert.InRange(somme(nba.textBlock_ms_restante_prix) - (long)(depassement * 1.5), -1, 1);
    }

    // The league's schedule page (afficher_calendrier_ligue_autre) holding a ranking phase with no standings
    // (TypeClassement 255, the regular season's other values kept), in a five-row layout: the standings' rows 3 and 4 go,
    // rows 0 to 2 stay.
    [Fact]
    public void PhaseSansClassementRetireLesLignes3Et4()
    {
        JobsTests.NouvelleCarriere(3);
        jeu.afficher_calendrier_ligue_autre(null, null, 1);
        var page = jeu.grid_centre.GetComponentInChildren<ScheduleCompetitionGenericController>();
        var phase = new LibSVC.Competitions.Phases.PhasesClassements.PhaseClassementServices(1, 1, 0, 0, 7, 0, 0, 0, 1, 2, 8, 255, 8, 1, 0, 0, 0);
        var panneau = UnityEngine.Object.Instantiate(jeu.Prefabs.CompetitionSchedule_PhaseClassement).GetComponent<PhaseClassementController>();
        List<Assets.Scripts.UIElements.DefinitionGridRow> lignes = Enumerable.Range(0, 5).Select(i => new Assets.Scripts.UIElements.DefinitionGridRow()).ToList();
        panneau.grid_contenu.Rows = lignes.ToList();

        panneau.Init(page, phase, true);
        panneau.Remplir();

        Assert.Equal(lignes.Take(3), panneau.grid_contenu.Rows);
    }

    // The league's knockout phase drawn for one group (PlayoffsController.Init with the group, then Remplir): the bracket
    // holds that group's tie only.
    [Fact]
    public void PlayoffsDUnGroupeDonneAInit()
    {
        JobsTests.NouvelleCarriere(3);
        jeu.afficher_calendrier_ligue_autre(null, null, 1);
        var page = jeu.grid_centre.GetComponentInChildren<ScheduleCompetitionGenericController>();
        var phase = page._competition.Regles.ListePhases.OfType<LibMETIER.Competitions.Phases.PhaseElimination>().First();
        List<long> matchs = Enumerable.Range(0, 2).Select(i => JobsTests.Compter("SELECT match_id FROM DYN_calendrier WHERE competition_id = 1 ORDER BY date LIMIT 1 OFFSET " + i)).ToList();
        for (int groupe = 1; groupe <= 2; groupe++)
            JobsTests.Compter("INSERT INTO DYN_playoff_correspondance (annee, conference, groupe, id_competition, id_match, id_phase, index_match, match_nb, tour) VALUES ("
                + LibSVC.Calculs.GetAnneeDebut() + ", 0, " + groupe + ", 1, " + matchs[groupe - 1] + ", " + phase.Id + ", 0, 1, 30)");
        var playoffs = UnityEngine.Object.Instantiate(jeu.Prefabs.Playoffs).GetComponent<PlayoffsController>();

        playoffs.Init(page, phase, 0, 2);
        playoffs.Remplir();

        var duels = playoffs.affichage_brackets.RepresentationBrackets.Noeuds.SelectMany(n => n.Item1).ToList();
        Assert.Single(duels);
    }

    // Modding (ModdingController, DuplicateModController): the default mod duplicated under a new name, listed with its database.
    [Fact]
    public void ModdingDupliquerUnModLocal()
    {
        jeu.afficher_modding(null, null, null);
        ModdingController page = Trouver<ModdingController>();
        page.bouton_duplicate_Click(null, page, page.dataGrid_local.Rows.SelectMany(r => r.Cells).OfType<CellDataButton>().First());
        DuplicateModController fenetre = Trouver<DuplicateModController>();
        fenetre.textBox_new_name.SetText("Copie", "");
        fenetre.button_valider_Click();

        Assert.True(File.Exists(Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Mods", "Copie", "Database.pbmsave")));
        Assert.Contains(page._Data, m => m.Title == "Copie");
    }
}
