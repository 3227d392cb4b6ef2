using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Contrats;
using LibCONSTANTES.Options;
using LibMEMOIRE.Championnats;
using LibMEMOIRE.Coachs;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Geographie;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Joueurs;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.NBA;
using LibMETIER.Contrats;
using LibMETIER.Entrainements;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibMETIER.Partie;
using LibSVC;
using LibSVC.Classements;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Entrainements;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Modding;
using LibSVC.Options;
using LibSVC.Partie;
using LibSVC.Simulations;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibSVC.Calendriers;
using LibSVC.Matchs;
using LibSVC.Tactiques;
using Assets.Prefabs.Emails.TypesEmails;
using TMPro;
using UnityEngine.EventSystems;
using Xunit;

[Collection("Connexion_Bdd")]
public class JobsTests : IDisposable
{
    internal class Journal : TraceListener
    {
        public readonly List<string> Erreurs = new List<string>();
        public override void Write(string m) { }
        public override void WriteLine(string m) { }
        public override void TraceEvent(TraceEventCache c, string s, TraceEventType t, int id, string m)
        {
            if (t <= TraceEventType.Error) lock (Erreurs) Erreurs.Add(m);
        }
    }

    readonly Journal journal = new Journal();

    public JobsTests()
    {
        Options_CONSTANTES.dossierMesDocuments = Path.Combine(Path.GetTempPath(), "jobs-" + Guid.NewGuid().ToString("N"));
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

    internal void AucuneErreur() => Assert.True(journal.Erreurs.Count == 0, string.Join("\n", journal.Erreurs));

    internal static void CopierLaBase(string nom)
    {
        Charger_SVC.VerifierQueLesFichiersSontPresentsDansMesDocuments(null, null);
        File.Copy(Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Mods", "Default", "Database.pbmsave"), Path.Combine(Connexion_Bdd.DossierSauvegarde, nom + ".pbmsave"));
    }

    // NewCareerController then ChooseTeamController then GameController.change_design_to_game(true).
    internal static void NouvelleCarriere(int equipe)
    {
        CopierLaBase("Carriere");
        NouvellePartie_SVC.ValiderLaCreationDeLaPartie(0, "Carriere", 0, false, null, 0, 30);
        Charger_SVC.InitialiserLaPartie(false, null, 30, 60);
        NouvellePartie_SVC.routineThreadCorrectionBDD(0, null, 60, 100);
        var jouables = new List<Tuple<int, byte>> { Tuple.Create(1, (byte)3), Tuple.Create(44, (byte)3) };
        NouvellePartie_SVC.ValiderLeChoixDeLEquipe(null, "Marlowe", "Yves", 3, 4, 1975, 0, equipe, 0, NouvellePartie_SVC.RechercherDateDebutPartie(), 1, jouables, 0, 0, 0, 0);
        Charger_SVC.InitialiserLaPartie(true);
    }

    internal static long Compter(string sql)
    {
        using (var c = new SQLiteCommand(sql, Connexion_Bdd.getCurrentSQLiteConnection().Item1)) return Convert.ToInt64(c.ExecuteScalar());
    }

    // GameController.SimulerPlusieursJours: one SimulerUnJourWorker a day, the user's own match simulated when asked.
    internal static int SimulerJusquA(Func<bool> fin, int max)
    {
        int jours = 0;
        while (!fin() && jours++ < max)
        {
            Partie_SVC.SimulerUnJourWorker(null, null);
            foreach (var controle in IHM_Memoire.GetControlesAAfficher().ToArray())
                if (controle.Item1 == "JouerUnMatch")
                {
                    simulation.SimulerMatch((CalendrierMatch)controle.Item2);
                    Classements_SVC.MettreAJourTousLesClassements(0);
                }
            IHM_Memoire.GetControlesAAfficher().Clear();
        }
        return jours;
    }

    // The template, copied as the boot file check and NewCareerController copy it, through the career loaders.
    [Fact]
    public void LaBaseModeleSeChargeParLesChargeursDuJeu()
    {
        CopierLaBase("Modele");
        Partie_Memoire.info_db = "Modele";
        Connexion_Bdd.MettreString("Modele");
        Charger_SVC.InitialiserLaPartie(false);
        AucuneErreur();
        Assert.Equal(3, CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length);
        Assert.Single(CompetitionsNationales_Memoire.ListeCompetitionsInternationales);
        Assert.Equal(51, EquipesClubs_Memoire.ListeEquipe.Count);
        Assert.Equal(2, EquipesNationales_Memoire.ListeEquipe.Count);
        Assert.Equal(664, Joueurs_Memoire.ListeJoueurs.Count);
        Assert.Equal(44, Coachs_Memoire.ListeCoachs.Count);
        Assert.Equal(2, Pays_Memoire.ListePays.Count);
    }

    // A career created, its options set (OptionsCareerController), saved, left, found by LoadCareerScript and loaded again.
    [Fact]
    public void CarriereCreerReglerSauvegarderQuitterCharger()
    {
        NouvelleCarriere(3);
        Assert.Equal(3, Partie_Memoire.Equipe_id);
        Partie_Memoire.FrequenceAutoSave = 2;
        Partie_Memoire.IgnorerOffresClubs = true;
        ParametresPartie_SVC.MettreAJourTousLesParametres();
        Connexion_Bdd.SauvegarderPartie();
        Connexion_Bdd.quitterLaPartie(false);
        Partie_Memoire.Equipe_id = 0;
        Partie_Memoire.FrequenceAutoSave = 0;

        ListePartie p = Charger_SVC.RechercherLesInformationsDeLaPartie("Carriere");
        Assert.Equal("Yves Marlowe", p.NomCoach);
        Assert.Equal(3, p.IdEquipe);
        Partie_Memoire.info_db = p.nomPartie;
        Connexion_Bdd.MettreString(Partie_Memoire.info_db);
        Charger_SVC.InitialiserLaPartie(false);
        AucuneErreur();
        Assert.Equal(3, Partie_Memoire.Equipe_id);
        Assert.Equal(2, Partie_Memoire.FrequenceAutoSave);
        Assert.True(Partie_Memoire.IgnorerOffresClubs);
        Assert.Equal(new DateTime(2018, 7, 2, 1, 0, 0), Partie_Memoire.DateActuelle);
    }

    // HeaderController's next day, repeated until league standings move; the user's own match simulated (SimulationOrPlay: No).
    // Then a run of 14 days (ConfirmationSimulationController, "simulate all my matches" ticked as it opens, "stop on important
    // messages" unticked): it reaches its date through the club's own matches, each played once.
    [Fact]
    public void SimulerLesJoursJusquAuPremierMatch()
    {
        var jeu = AssetsTests.Demarrer();
        NouvelleCarriere(3);
        Assert.Equal(2, Competitions_SVC.RechercherCompetitionParId(1).Regles.ListePhases.Count);
        DateTime debut = Partie_Memoire.DateActuelle;
        int jours = SimulerJusquA(() => Compter("SELECT COUNT(*) FROM DYN_classement WHERE victoire + defaite > 0") > 0, 60);
        AucuneErreur();
        Assert.Equal(debut.AddDays(jours), Partie_Memoire.DateActuelle);
        Assert.True(Compter("SELECT COUNT(*) FROM DYN_resultat r JOIN DYN_calendrier c ON r.id_match = c.match_id WHERE c.competition_id = 1") > 0);
        Assert.Equal(8, Compter("SELECT COUNT(*) FROM DYN_classement WHERE id_champ = 1 AND victoire + defaite = 1"));
        // The scouting of the club's own players (Scouting_SVC.ScouterLesJoueursDeMesEquipes, day 1 of a month) estimates
        // their patience, sociability and work on the 1-20 scale too: none of its reports keeps the blank report's 100.
        string rapports = "SELECT COUNT(*) FROM DYN_rapport_observer r JOIN DYN_joueur j ON j.joueur_id = r.joueur_id WHERE j.team_id = 3 AND r.isRapportAutomatique = 1";
        Assert.NotEqual(0, Compter(rapports));
        Assert.Equal(0, Compter(rapports + " AND (r.mental_patience NOT BETWEEN 1 AND 20 OR r.mental_sociabilite NOT BETWEEN 1 AND 20 OR r.mental_travail NOT BETWEEN 1 AND 20)"));

        DateTime fin = Partie_Memoire.DateActuelle.AddDays(14);
        var matchs = Calendrier_SVC.RechercherTousLesMatchsNonJouesDesEquipes(new List<int> { 3 }).Where(m => m.DateDuMatch < fin).ToList();
        Assert.NotEmpty(matchs);
        jeu.DemanderSiLUtilisateurVeutSimuler(14);
        var fenetre = jeu.WindowsOver.GetComponentInChildren<ConfirmationSimulationController>();
        fenetre.checkbox_arreter_si_messages.IsChecked = false;
        fenetre.bouton_simuler_Click();
        AssetsTests.Frames(() => Partie_Memoire.DateActuelle == fin && !jeu.PartieAvancement.transform.parent.gameObject.activeSelf);
        AucuneErreur();
        Assert.Equal(fin, Partie_Memoire.DateActuelle);
        Assert.All(matchs, m => Assert.Equal(1, Calendrier_SVC.RechercherCountResultat(m.IdMatch)));
    }

    // ManagingTrainingsController's settings and one individual program, then a training day after the holidays; then the page
    // open, one player rested from his row, and two day refreshes (MAJ_TOUT) that keep one saved row a player and his choice.
    [Fact]
    public void EntrainementReglerLEquipeEtUnJoueurPuisSEntrainer()
    {
        var jeu = AssetsTests.Demarrer();
        NouvelleCarriere(3);
        Entrainement e = Entrainement_SVC.RechercherEntrainementEquipe(3);
        e.NombreHeureTotal = 12;
        e.NombreHeureIndividuel = 4;
        e.NombreHeureEquipe = 8;
        Entrainement_SVC.ModifierTempsEntrainementEquipe(e);
        e.Intensite = 4;
        Entrainement_SVC.ModifierIntensiteEntrainementEquipe(e);
        e.IDEntrainement = 2;
        Entrainement_SVC.ModifierPrioriteEntrainementEquipe(e);
        Joueur j = Equipes_SVC.RechercherTousLesJoueursDeLEquipeEtDeLEquipeEspoir(3)[0];
        var individuel = new EntrainementIndividuel(j, Equipes_SVC.RechercherEquipeParId(3));
        Entrainement_SVC.AjouterEntrainementIndividuel(individuel);
        individuel.Intensite = 3;
        Entrainement_SVC.ModifierEntrainementIndividuelJoueur(individuel);
        float fatigue = j.EtatDuJoueur.Fatigue;

        SimulerJusquA(() => !Equipes_SVC.EstCeQuUneEquipeEstEnVacances(3), 10);
        SimulerJusquA(() => false, 1);
        AucuneErreur();
        e = Entrainement_SVC.RechercherEntrainementEquipe(3);
        Assert.Equal(new byte[] { 12, 4, 4 }, new[] { e.NombreHeureTotal, e.NombreHeureIndividuel, e.Intensite });
        Assert.Equal(2, e.IDEntrainement);
        Assert.Equal(3, Assert.Single(e.EntrainementsIndividuels).Intensite);
        Assert.NotEqual(fatigue, j.EtatDuJoueur.Fatigue);

        jeu.afficher_entrainement(null, null, 3);
        var page = jeu.grid_centre.GetComponentInChildren<IndividualTrainingsController>();
        int repos = page._InformationsEntrainements[0].Joueur.EtatCivil.IdJoueur;
        page._InformationsEntrainements[0].EstEnRepos = true;
        jeu.MAJ_TOUT();
        jeu.MAJ_TOUT();
        AucuneErreur();
        Assert.Equal(page._InformationsEntrainements.Count, Compter("SELECT COUNT(*) FROM DYN_joueur_entrainement WHERE id_equipe = 3"));
        Assert.True(page._InformationsEntrainements.Single(l => l.Joueur.EtatCivil.IdJoueur == repos).EstEnRepos);
    }

    // SendContractController.image_valider_MouseDown: an offer to a free agent, cancelled by SummaryTransfersController's
    // Cancel button, then sent again and answered by the player a few days later.
    [Fact]
    public void ContratOffrirAUnJoueurLibre()
    {
        var jeu = AssetsTests.Demarrer();
        NouvelleCarriere(3);
        DateTime d = Partie_Memoire.DateActuelle;
        // An end day that its month lacks (31 June) on SendContractController: the offer refused with the error popup.
        var envoi = UnityEngine.Object.Instantiate(jeu.Prefabs.SendContract).GetComponent<SendContractController>();
        envoi.Init(1457, 2);
        envoi.textBox_fin_jour.SetText("31");
        envoi.textBox_fin_mois.SetText("6");
        envoi.textBox_fin_annee.SetText("2020");
        envoi.image_valider_MouseDown();
        AucuneErreur();
        Assert.True(jeu.Popup.gameObject.activeSelf);
        jeu.Popup.ClickButton2();
        Assert.Null(Contrats_SVC.rechercherContratsPendingsJoueurEquipe(1457, 3));
        Contrats_SVC.EnvoyerUnContratAuJoueur(new ContratJoueurSimple(1457, 3, 0, d, new DateTime(2020, 7, 1), 60000, false, false, 4, 1, 0, Contrats_CONSTANTES.TYPE_OFFRE_CONTRAT, d), 0);
        Contrats_SVC.AnnulerUneOffreDeContratAUnJoueur(1457, 3);
        Assert.Null(Contrats_SVC.rechercherContratsPendingsJoueurEquipe(1457, 3));
        var offre = new ContratJoueurSimple(1457, 3, 0, d, new DateTime(2020, 7, 1), 60000, false, false, 4, 1, 0, Contrats_CONSTANTES.TYPE_OFFRE_CONTRAT, d);
        Contrats_SVC.EnvoyerUnContratAuJoueur(offre, 0);
        Assert.Equal(1, Compter("SELECT COUNT(*) FROM DYN_contrat WHERE id_joueur = 1457 AND accepte = 2"));
        // The offer's row in SummaryTransfersController carries its Cancel and Modify buttons by the rules of the offering
        // club, a professional one, also for a player of a youth team.
        int espoir = Equipes_SVC.RechercherEquipeParId(11).ListeJoueurs.First();
        Contrats_SVC.EnvoyerUnContratAuJoueur(new ContratJoueurSimple(espoir, 3, 0, d, new DateTime(2020, 7, 1), 60000, false, false, 4, 1, 0, Contrats_CONSTANTES.TYPE_OFFRE_CONTRAT, d), 0);
        var ligne = new ListPageTransfer(ConstantesTransfert.TYPE_CONTRAT, Contrats_SVC.rechercherContratsPendingsJoueurEquipe(espoir, 3));
        Assert.True(ligne.VisibilityAnnuler && ligne.VisibilityModifier);
        Contrats_SVC.AnnulerUneOffreDeContratAUnJoueur(espoir, 3);
        SimulerJusquA(() => Compter("SELECT COUNT(*) FROM DYN_contrat WHERE id_joueur = 1457 AND accepte = 2") == 0, 10);
        AucuneErreur();
        Assert.Equal(3, Joueurs_SVC.RechercherJoueurParId(1457).EtatCivil.IdEquipe);
    }

    // A club's chance (draws from Partie_Memoire.random: ChoisirPret's lending club, a coach's application) made to say yes, on
    // the test's own thread only: the day's matches, simulated on a thread of their own, keep their chance, so their redraw
    // loops end.
    class Oui : Random
    {
        readonly int fil = Environment.CurrentManagedThreadId;
        public override int Next(int min, int max) => Environment.CurrentManagedThreadId == fil ? Math.Min(min + 1, max - 1) : base.Next(min, max);
    }

    // SendBuyOfferController and SendLoanOfferController: a purchase offer (too low), answered days later, refused; a loan
    // offer answered on a later day by a club that says yes: the loan runs, the player in the borrowing club under its
    // current loan contract.
    [Fact]
    public void TransfertEtPretProposesAUnAutreClub()
    {
        var jeu = AssetsTests.Demarrer();
        NouvelleCarriere(3);
        // A loan offer validated twice on SendLoanOfferController: one answer event, put back, not a second one (the offer then
        // withdrawn as TransferPlayerController withdraws it).
        var envoi = UnityEngine.Object.Instantiate(jeu.Prefabs.SendLoanOffer).GetComponent<SendLoanOfferController>();
        envoi.Init(Joueurs_SVC.RechercherJoueurParId(1012));
        envoi.image_valider_MouseDown(null, null, null);
        envoi.image_valider_MouseDown(null, null, null);
        AucuneErreur();
        Assert.Single(Evenement.rechercherEvenementsParArgId2EtFonction("choisir_pret", 1012));
        Pret envoye = Pret_SVC.RecherchePropositionPretFaitParEquipe(1012, 3);
        Pret_SVC.SupprimerPretParId(envoye.Id);
        Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("choisir_pret", envoye.Id, 1012);
        DateTime d = Partie_Memoire.DateActuelle.AddDays(4);
        var t = new Transfert(1000, 5, 1050, 3, 0);
        Transfert_SVC.UpdateObjetTransfert(t);
        Evenements_SVC.AjouterEvenement(0, d.Day, d.Month, d.Year, new ChoisirTransfert(), t.Id, 1050, 0, 0, 0, 0, 0, 0, 0, string.Empty);
        var p = new Pret(new DateTime(2019, 7, 1), 5, 1049, 3);
        Pret_SVC.InsertOrUpdate(p);
        d = d.AddDays(2);
        Evenements_SVC.AjouterEvenement(0, d.Day, d.Month, d.Year, new ChoisirPret(), p.Id, 1049, 0, 0, 0, 0, 0, 0, 0, string.Empty);
        SimulerJusquA(() => false, 5);
        Random hasard = Partie_Memoire.random;
        Partie_Memoire.random = new Oui();
        try { SimulerJusquA(() => false, 2); }
        finally { Partie_Memoire.random = hasard; }
        AucuneErreur();
        Assert.Null(Transfert_SVC.RechercherTransfertEnCoursParIdJoueurEtEmisEquipe(1050, 3));
        Assert.Equal(1, Compter("SELECT COUNT(*) FROM DYN_messages WHERE type = 40"));
        Assert.Null(Pret_SVC.RecherchePropositionPretFaitParEquipe(1049, 3));
        Assert.Equal(0, Compter("SELECT COUNT(*) FROM DYN_messages WHERE type = 39"));
        Assert.Equal(3, Joueurs_SVC.RechercherJoueurParId(1049).EtatCivil.IdEquipe);
        Assert.Equal<int?>(3, Contrats_SVC.RechercherContratJoueurEnCours(1049)?.Id_equipe);
        Assert.True(Pret_SVC.IsJoueurPrete(3, 1049));
    }

    // SendTradeController.image_valider_MouseDown's trades, answered by the other team two days later: a player and
    // a draft pick for a player, accepted (the players and the pick moved, the traded player's running contract his new team's,
    // the trade kept as done (1) for the "trade done" message and the trades list); a pick for two, refused (2).
    [Fact]
    public void NbaTradeDUnJoueurEtDUnChoixDeDraft()
    {
        NouvelleCarriere(326);
        List<DraftPick> picks = Drafts_SVC.rechercherDraftPickFromIdtNouveaux(326), autres = Drafts_SVC.rechercherDraftPickFromIdtNouveaux(327);
        var fait = new Trade_NBA(326, 327, 0, 0, 0, 0, Partie_Memoire.DateActuelle, 0, 0);
        fait.ListeJoueurs.Add(new TradeJoueur_NBA(0, 1097, 0, 326, 327));
        fait.ListeJoueurs.Add(new TradeJoueur_NBA(0, 0, picks[0].id, 326, 327));
        fait.ListeJoueurs.Add(new TradeJoueur_NBA(0, 1110, 0, 327, 326));
        var refuse = new Trade_NBA(326, 327, 0, 0, 0, 0, Partie_Memoire.DateActuelle, 0, 0);
        refuse.ListeJoueurs.Add(new TradeJoueur_NBA(0, 0, picks[1].id, 326, 327));
        refuse.ListeJoueurs.Add(new TradeJoueur_NBA(0, 0, autres[0].id, 327, 326));
        refuse.ListeJoueurs.Add(new TradeJoueur_NBA(0, 0, autres[1].id, 327, 326));
        foreach (Trade_NBA trade in new[] { fait, refuse })
        {
            Assert.True(ContratNBA_SVC.isTradeValide(trade));
            ContratNBA_SVC.PersisterUnTrade(trade);
            DateTime d = Partie_Memoire.DateActuelle.AddDays(2);
            Evenements_SVC.AjouterEvenement(0, d.Day, d.Month, d.Year, new ChoisirTrade(), trade.Id);
        }
        SimulerJusquA(() => false, 3);
        AucuneErreur();
        Assert.Equal(326, Joueurs_SVC.RechercherJoueurParId(1110).EtatCivil.IdEquipe);
        Assert.Equal(327, Joueurs_SVC.RechercherJoueurParId(1097).EtatCivil.IdEquipe);
        Assert.Equal(327, Contrats_SVC.RechercherContratJoueurEnCours(1097).Id_equipe);
        Assert.Equal(326, Contrats_SVC.RechercherContratJoueurEnCours(1110).Id_equipe);
        Assert.Equal(327, Drafts_SVC.rechercherDraftPickById(picks[0].id).idt);
        Assert.Equal(1, ContratNBA_SVC.rechercherTradeParId(fait.Id).Etat);
        Assert.Equal(2, ContratNBA_SVC.rechercherTradeParId(refuse.Id).Etat);
        Assert.Equal(326, Drafts_SVC.rechercherDraftPickById(picks[1].id).idt);
    }

    // LeftComponentCoachController (resign) then SearchTeamController (apply to a club without a coach), answered the next day
    // by a job offer (the club's chance made to say yes), accepted by the offer's link in the inbox.
    [Fact]
    public void CoachDemissionnerPuisPostuler()
    {
        var jeu = AssetsTests.Demarrer();
        NouvelleCarriere(3);
        Coachs_SVC.demissionCoach(Coachs_SVC.RechercherCoachParId(Partie_Memoire.Coach_id), 3);
        Assert.Equal(0, Partie_Memoire.Equipe_id);
        Assert.Contains(EquipesClubs_SVC.RechercherEquipeSansCoachs(), e => e.IdEquipe == 3);
        DateTime d = Partie_Memoire.DateActuelle.AddDays(1);
        Evenements_SVC.AjouterEvenement(0, d.Day, d.Month, d.Year, new EnvoyerPostulation(), Partie_Memoire.Coach_id, 3, 0);
        Random hasard = Partie_Memoire.random;
        Partie_Memoire.random = new Oui();
        try { SimulerJusquA(() => false, 2); }
        finally { Partie_Memoire.random = hasard; }
        AucuneErreur();
        // The job offer (10001), accepted by its accept link as the inbox shows it.
        MessageEmail offre = Assert.Single(Messagerie_SVC.RechercherTousLesEmails(), m => m.TypeEmail == 10001);
        jeu.DisplayMessaging();
        ExtendedTextController bloc = new MessageEmailTypeBloquant10001(offre).GetContenuEmail(jeu.grid_centre.GetComponentInChildren<MessagingScript>()).GetComponent<ExtendedTextController>();
        TMP_Text texte = bloc.TextMeshPro;
        TMP_LinkInfo oui = texte.textInfo.linkInfo.Single(l => l.GetLinkText() == LibLOCA.Localisation.GetStringFromResources("MESSAGE_10001_1"));
        TMP_CharacterInfo c = texte.textInfo.characterInfo[oui.linkTextfirstCharacterIndex];
        UnityEngine.Input.mousePosition = texte.transform.TransformPoint((c.bottomLeft + c.topRight) / 2);
        bloc.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
        AucuneErreur();
        Assert.Equal(3, Partie_Memoire.Equipe_id);
        Assert.Equal(0, Compter("SELECT COUNT(*) FROM DYN_messages WHERE type = 10001"));
        Assert.Equal(0, Messagerie_SVC.RechercherLeNombreDeMessagesQuiBloquentLaSimulation());
    }

    // MessagingScript: open a message (read, no longer tolerated), delete it, then delete all non-blocking messages.
    [Fact]
    public void MessagerieLireSupprimerVider()
    {
        NouvelleCarriere(3);
        List<MessageEmail> mails = Messagerie_SVC.RechercherTousLesEmails();
        Assert.NotEmpty(mails);
        MessageEmail mail = Messagerie_SVC.RechercherEmailParId(mails[0].Id);
        Messagerie_SVC.NePlusTolererUnMessage(mail);
        Messagerie_SVC.UpdateLuEmail(mail.Id, 1);
        Assert.Equal(1, Messagerie_SVC.RechercherEmailParId(mail.Id).Lu);
        Messagerie_SVC.SupprimerEmailParId(mail.Id);
        Assert.Null(Messagerie_SVC.RechercherEmailParId(mail.Id));
        Messagerie_SVC.SupprimerTousLesMessagesNonBloquants();
        AucuneErreur();
        Assert.All(Messagerie_SVC.RechercherTousLesEmails(), m => Assert.IsAssignableFrom<MessageEmailBloquant>(m));
    }

    // The boot (Tactics folder filled from Includes/plays), a new career, the club's first match started as
    // GameController.lancer_match_click starts it (InitPreGame's camera, arena and clock), then what GameSimulationController
    // does: LaunchGame, SimulerLeMatchEntier on the shipped play, FinMatch; then GameController's box-score link.
    [Fact]
    public void MatchJoueEnDirectJusquAuBout()
    {
        var jeu = AssetsTests.Demarrer();
        NouvelleCarriere(3);
        CalendrierMatch game = Calendrier_SVC.RechercherProchainMatchEquipe(3);
        jeu.lancer_match_click(game);
        Assert.DoesNotContain(journal.Erreurs, e => e.Contains("InitPreGame"));
        journal.Erreurs.Clear();

        Tactiques_SVC.CreerComposition(game.EquipeHome == 3 ? game.EquipeAway : game.EquipeHome, game, true);
        var match = new MatchJoue(game, false);
        Assert.True(Matchs_SVC.CreateMatchJoue(match, game, 3, Tactiques_SVC.CreerComposition(3, game, false)));
        Assert.NotEmpty(match.Systemes);
        match.Score.Droite[0] = true;
        match.Score.Droite[1] = false;
        // Arena3DController.InitPlayersAndCoachs/InitReferees: every human's scale, 1 at the low 3D quality.
        foreach (var h in match.Equipes.SelectMany(e => e.Joueurs.Cast<HumainMatch>().Append(e.Coach)).Concat(match.Arbitres)) h.CoefficientScale = 1;
        // A missed shot (FondamentalBasket.MoralDown) lowers the shooter's morale.
        JoueurMatchJoue tireur = match.Equipes[0].Joueurs[0];
        double moral = tireur.Moral, enervement = tireur.Enervement;
        tireur.Moral = 60;
        new TirEssai().Rater(match, tireur);
        Assert.True(tireur.Moral < 60);
        tireur.Moral = moral;
        tireur.Enervement = enervement;
        match.SimulerUnTick(1);
        var chrono = Stopwatch.StartNew();
        while (match.EtatDuMatch != MatchJoue.CONSTANTE_MATCH_TERMINE && chrono.Elapsed.TotalSeconds < 30 && journal.Erreurs.Count == 0)
            match.SimulerUnTick(1000, true);
        AucuneErreur();
        Assert.Equal(MatchJoue.CONSTANTE_MATCH_TERMINE, match.EtatDuMatch);
        // A score in a simulated match's range
        Assert.InRange(match.Score.GetPointsHome(), 40, 125);
        Assert.InRange(match.Score.GetPointsAway(), 40, 125);
        Matchs_SVC.FinMatch(match);
        AucuneErreur();
        Assert.NotEqual(match.Score.GetPointsHome(), match.Score.GetPointsAway());
        Assert.Equal(1, Calendrier_SVC.RechercherCountResultat(game.IdMatch));
        Assert.Equal(new[] { match.Score.GetPointsHome(), match.Score.GetPointsAway() }, Calendrier_SVC.RechercherResultatMatch(game.IdMatch).Take(2));

        jeu.afficher_stats_Hyperlink(null, null, game.IdMatch);
        GameResultsController page = jeu.grid_centre.GetComponentInChildren<GameResultsController>();
        Assert.NotEmpty(page.dataGrid3.Rows);
        Assert.NotEmpty(page.dataGrid4.Rows);
    }

    // A shot's morale rule, reached as the engine's elements reach it.
    class TirEssai : LibMETIER.Systemes.ElementsSystemes.Attaque.Tir
    {
        public void Rater(MatchJoue match, JoueurMatchJoue joueur) => MoralDown(match, joueur, ActionMoralMatch.Tir2PtsRate);
    }
}
