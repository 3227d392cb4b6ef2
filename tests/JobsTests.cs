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
using Xunit;

[Collection("Connexion_Bdd")]
public class JobsTests : IDisposable
{
    class Journal : TraceListener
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

    void AucuneErreur() => Assert.True(journal.Erreurs.Count == 0, string.Join("\n", journal.Erreurs));

    static void CopierLaBase(string nom)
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

    // Issue 10: the template, copied as the boot file check and NewCareerController copy it, through the career loaders.
    [Fact]
    public void LaBaseModeleSeChargeParLesChargeursDuJeu()
    {
        CopierLaBase("Modele");
        Partie_Memoire.info_db = "Modele";
        Connexion_Bdd.MettreString("Modele");
        Charger_SVC.InitialiserLaPartie(false);
        AucuneErreur();
        Assert.Equal(2, CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length);
        Assert.Single(CompetitionsNationales_Memoire.ListeCompetitionsInternationales);
        Assert.Equal(39, EquipesClubs_Memoire.ListeEquipe.Count);
        Assert.Equal(2, EquipesNationales_Memoire.ListeEquipe.Count);
        Assert.Equal(466, Joueurs_Memoire.ListeJoueurs.Count);
        Assert.Equal(40, Coachs_Memoire.ListeCoachs.Count);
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
    [Fact]
    public void SimulerLesJoursJusquAuPremierMatch()
    {
        NouvelleCarriere(3);
        DateTime debut = Partie_Memoire.DateActuelle;
        int jours = SimulerJusquA(() => Compter("SELECT COUNT(*) FROM DYN_classement WHERE victoire + defaite > 0") > 0, 60);
        AucuneErreur();
        Assert.Equal(debut.AddDays(jours), Partie_Memoire.DateActuelle);
        Assert.True(Compter("SELECT COUNT(*) FROM DYN_resultat r JOIN DYN_calendrier c ON r.id_match = c.match_id WHERE c.competition_id = 1") > 0);
        Assert.Equal(8, Compter("SELECT COUNT(*) FROM DYN_classement WHERE id_champ = 1 AND victoire + defaite = 1"));
    }

    // ManagingTrainingsController's settings and one individual program, then a training day after the holidays.
    [Fact]
    public void EntrainementReglerLEquipeEtUnJoueurPuisSEntrainer()
    {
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
    }

    // SendContractController.image_valider_MouseDown: an offer to a free agent, answered by the player a few days later.
    [Fact]
    public void ContratOffrirAUnJoueurLibre()
    {
        NouvelleCarriere(3);
        DateTime d = Partie_Memoire.DateActuelle;
        var offre = new ContratJoueurSimple(1457, 3, 0, d, new DateTime(2020, 7, 1), 60000, false, false, 4, 1, 0, Contrats_CONSTANTES.TYPE_OFFRE_CONTRAT, d);
        Contrats_SVC.EnvoyerUnContratAuJoueur(offre, 0);
        Assert.Equal(1, Compter("SELECT COUNT(*) FROM DYN_contrat WHERE id_joueur = 1457 AND accepte = 2"));
        SimulerJusquA(() => Compter("SELECT COUNT(*) FROM DYN_contrat WHERE id_joueur = 1457 AND accepte = 2") == 0, 10);
        AucuneErreur();
        Assert.Equal(3, Joueurs_SVC.RechercherJoueurParId(1457).EtatCivil.IdEquipe);
    }

    // SendBuyOfferController and SendLoanOfferController: a purchase offer (too low) and a loan offer, answered days later.
    [Fact]
    public void TransfertEtPretProposesAUnAutreClub()
    {
        NouvelleCarriere(3);
        DateTime d = Partie_Memoire.DateActuelle.AddDays(4);
        var t = new Transfert(1000, 5, 1050, 3, 0);
        Transfert_SVC.UpdateObjetTransfert(t);
        Evenements_SVC.AjouterEvenement(0, d.Day, d.Month, d.Year, new ChoisirTransfert(), t.Id, 1050, 0, 0, 0, 0, 0, 0, 0, string.Empty);
        var p = new Pret(new DateTime(2019, 7, 1), 5, 1049, 3);
        Pret_SVC.InsertOrUpdate(p);
        Evenements_SVC.AjouterEvenement(0, d.Day, d.Month, d.Year, new ChoisirPret(), p.Id, 1049, 0, 0, 0, 0, 0, 0, 0, string.Empty);
        SimulerJusquA(() => false, 5);
        AucuneErreur();
        Assert.Null(Transfert_SVC.RechercherTransfertEnCoursParIdJoueurEtEmisEquipe(1050, 3));
        Assert.Equal(1, Compter("SELECT COUNT(*) FROM DYN_messages WHERE type = 40"));
        Assert.Null(Pret_SVC.RecherchePropositionPretFaitParEquipe(1049, 3));
        bool prete = Joueurs_SVC.RechercherJoueurParId(1049).EtatCivil.IdEquipe == 3;
        Assert.Equal(prete ? 0 : 1, Compter("SELECT COUNT(*) FROM DYN_messages WHERE type = 39"));
    }

    // NBA front office: SendTradeController's trade, answered by the other team two days later; then the draft events
    // (entrants on 15 June, lottery on 20 June) and SimulationDraftController's picks, the user's own made as
    // ChoiceUserDraftController makes it.
    [Fact]
    public void NbaTradePuisDraft()
    {
        NouvelleCarriere(326);
        var trade = new Trade_NBA(326, 327, 0, 0, 0, 0, DateTime.Today, 0, 0);
        trade.ListeJoueurs.Add(new TradeJoueur_NBA(0, 1097, 0, 326, 327));
        trade.ListeJoueurs.Add(new TradeJoueur_NBA(0, 1110, 0, 327, 326));
        Assert.True(ContratNBA_SVC.isTradeValide(trade));
        ContratNBA_SVC.PersisterUnTrade(trade);
        DateTime d = Partie_Memoire.DateActuelle.AddDays(2);
        Evenements_SVC.AjouterEvenement(0, d.Day, d.Month, d.Year, new ChoisirTrade(), trade.Id);
        SimulerJusquA(() => false, 3);
        Assert.Equal(326, Joueurs_SVC.RechercherJoueurParId(1110).EtatCivil.IdEquipe);
        Assert.Equal(327, Joueurs_SVC.RechercherJoueurParId(1097).EtatCivil.IdEquipe);

        Drafts_SVC.GenererJoueursInscritsALaDraft(44);
        Drafts_SVC.GenererTirageAuSortDraft(44, true);
        int annee = Drafts_SVC.RechercherLaDateDeLaProchaineDraft(Competitions_SVC.RechercherCompetitionParId(44)).Year;
        List<JoueurAptitudes> inscrits = Drafts_SVC.RechercherJoueursInscritsALaDraft(44, annee);
        List<DraftPick> picks = Drafts_SVC.RechercherDraftPicks(44, annee);
        int nbInscrits = inscrits.Count;
        Assert.Equal(60, picks.Count);
        Assert.True(nbInscrits > 0);
        DraftPick monChoix = picks.First(u => u.idt == 326);
        for (int i = 0; i < picks.Count; i++)
        {
            DraftPick pick = picks[i];
            if (pick != monChoix) Drafts_SVC.ChoisirJoueurDraft(ref inscrits, ref pick, true);
            else if (inscrits.Count > 0)
            {
                pick.joueur_choisi = inscrits[inscrits.Count - 1].Joueur_id;
                pick.IdtOrigineJoueur = Joueurs_SVC.RechercherEquipeIdJoueur(pick.joueur_choisi);
                pick.IdtTransfert = pick.idt;
                Drafts_SVC.ModifierDraftPick(pick);
                Nba_SVC.EnvoyerContratAuJoueurDrafte(pick);
                inscrits.RemoveAt(inscrits.Count - 1);
            }
        }
        AucuneErreur();
        Assert.Equal(Math.Min(nbInscrits, 60), Compter("SELECT COUNT(*) FROM DYN_draft_pick WHERE joueur_choisi > 0"));
        Assert.Equal(Math.Min(nbInscrits, 60), Compter("SELECT COUNT(*) FROM DYN_contrat c JOIN DYN_draft_pick p ON c.id_joueur = p.joueur_choisi AND c.id_equipe = p.idt AND c.accepte = 0"));
    }

    // LeftComponentCoachController (resign) then SearchTeamController (apply to a club without a coach), answered days later.
    [Fact]
    public void CoachDemissionnerPuisPostuler()
    {
        NouvelleCarriere(3);
        Coachs_SVC.demissionCoach(Coachs_SVC.RechercherCoachParId(Partie_Memoire.Coach_id), 3);
        Assert.Equal(0, Partie_Memoire.Equipe_id);
        Assert.Contains(EquipesClubs_SVC.RechercherEquipeSansCoachs(), e => e.IdEquipe == 3);
        DateTime d = Partie_Memoire.DateActuelle.AddDays(3);
        Evenements_SVC.AjouterEvenement(0, d.Day, d.Month, d.Year, new EnvoyerPostulation(), Partie_Memoire.Coach_id, 3, 0);
        SimulerJusquA(() => false, 4);
        AucuneErreur();
        Assert.Equal(1, Compter("SELECT COUNT(*) FROM DYN_messages WHERE type IN (91, 10001)"));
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

    // Boot (Tactics folder filled from Includes/plays), a new career, then on the club's first match what
    // GameSimulationController does: InitPreGame (AI line-up), LaunchGame, SimulerLeMatchEntier, FinMatch.
    [Fact]
    public void MatchJoueEnDirectJusquAuBout()
    {
        NouvelleCarriere(3);

        CalendrierMatch game = Calendrier_SVC.RechercherTousLesMatchsNonJouesDesEquipes(new List<int> { 3 }).OrderBy(m => m.DateDuMatch).First();
        Tactiques_SVC.CreerComposition(game.EquipeHome == 3 ? game.EquipeAway : game.EquipeHome, game, true);
        var match = new MatchJoue(game, false);
        Assert.True(Matchs_SVC.CreateMatchJoue(match, game, 3, Tactiques_SVC.CreerComposition(3, game, false)));
        Assert.NotEmpty(match.Systemes);
        match.Score.Droite[0] = true;
        match.Score.Droite[1] = false;
        // Arena3DController.InitPlayersAndCoachs/InitReferees: every human's scale, 1 at the low 3D quality.
        foreach (var h in match.Equipes.SelectMany(e => e.Joueurs.Cast<HumainMatch>().Append(e.Coach)).Concat(match.Arbitres)) h.CoefficientScale = 1;
        match.SimulerUnTick(1);
        var chrono = Stopwatch.StartNew();
        while (match.EtatDuMatch != MatchJoue.CONSTANTE_MATCH_TERMINE && chrono.Elapsed.TotalSeconds < 30 && journal.Erreurs.Count == 0)
            match.SimulerUnTick(1000, true);
        AucuneErreur();
        Assert.Equal(MatchJoue.CONSTANTE_MATCH_TERMINE, match.EtatDuMatch);
        Matchs_SVC.FinMatch(match);
        AucuneErreur();
        Assert.NotEqual(match.Score.GetPointsHome(), match.Score.GetPointsAway());
        Assert.Equal(1, Calendrier_SVC.RechercherCountResultat(game.IdMatch));
    }
}
