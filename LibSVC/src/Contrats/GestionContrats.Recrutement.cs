/*
 * Runs batch recruitment jobs over club teams: Send_Espoir calls, player-need analyses, free-agent
 * signings and contract renewals. Each public entry point opens a database transaction, walks
 * teams fetched from the team services, hands each one to per-team work, logs any exception
 * through Monitoring and then commits. Free-agent signing passes one mutable list of free players
 * through every call, ranks candidates by Moyenne and removes each signed player, so no later team
 * can pick him. In that job, competitions with higher Reputation are served first, so call order
 * decides who gets the best players.
 */
using LibBDD;
using LibDAO.Contrats;
using LibDAO.Equipes;
using LibDAO.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsNBA;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Regles;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;

namespace LibSVC.Contrats
{
    public partial class GestionContrats
    {
        /// <summary>
        /// Calls Send_Espoir with 0.0 for each club team that has associated youth teams, except
        /// the team whose id is Partie_Memoire.Equipe_id and teams whose ChampionnatId is 0 or
        /// below.
        /// </summary>
        public static void EnvoyerA_Contrat_espoir(SQLiteConnection connev)
        {
            // The transaction opens outside the try and commits after the catch, so it is
            // committed even when the loop stops on an exception; teams after the failing one are
            // then not processed.
            SQLiteTransaction Transaction = Connexion_Bdd.CommencerTransaction();
            try
            {
            
                List<EquipeClub> equipes = EquipesClubs_SVC.RechercherToutesLesEquipesQuiOntDesEquipesJeunesAssociees(true, true, true);

                for (int i = 0; i < equipes.Count; i++)
                {
                    if(equipes[i].IdEquipe != Partie_Memoire.Equipe_id && equipes[i].ChampionnatId > 0)
                    Send_Espoir(equipes[i], 0.0);
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            Connexion_Bdd.CommiterTransaction(Transaction);
        }


        /// <summary>
        /// Runs AnalyseBesoinEnJoueurJeunes on each team returned by the type-based search, inside
        /// one transaction that is committed even if an analysis throws.
        /// </summary>
        public static void GenererAnalyseToutesLesEquipesJeunes()
        {
            SQLiteTransaction Transaction = Connexion_Bdd.CommencerTransaction();
            try
            {
                List<EquipeClub> equipes = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement(100, true, true, false, new List<byte> { 2 }, false);
                for (int i = 0; i < equipes.Count; i++)
                {
                    BesoinJoueurEquipe_SVC.AnalyseBesoinEnJoueurJeunes(equipes[i]);
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            Connexion_Bdd.CommiterTransaction(Transaction);
        }

        /// <summary>
        /// Analyses the player needs of each NBA team except the Partie_Memoire.Equipe_id team,
        /// handing every analysis the NBA recruitment period in progress today.
        /// </summary>
        public static void GenererAnalyseToutesLesEquipesTradeNBA()
        {
            SQLiteTransaction Transaction = Connexion_Bdd.CommencerTransaction();
            try
            {
                Competition competitionClub = Competitions_SVC.RechercherCompetitionParId(Competition.LIGUE_NBA_ID);
                // Looked up once and shared by all NBA teams; whatever it returns is passed on
                // unchecked.
                PeriodeRecrutement periode_recA = competitionClub.Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);

                List<EquipeClub> equipeNba = EquipesClubs_SVC.RechercherEquipeParChampionnat(Competition.LIGUE_NBA_ID);
                for (int k = 0; k < equipeNba.Count(); k++)
                {
                    if (equipeNba[k].IdEquipe != Partie_Memoire.Equipe_id)
                        BesoinJoueurEquipe_SVC.AnalyseBesoinEnJoueurNBA(periode_recA, equipeNba[k], true);
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            Connexion_Bdd.CommiterTransaction(Transaction);
        }

        /// <summary>
        /// Adds, with value false, each team of TypeRecrutement 0 or 1 in a playable competition
        /// whose recruitment period starts today. Entries already present are left as they are, so
        /// a true set by GenererLesAnalysesPourLesGrosFreeAgents survives whichever of the two runs
        /// first.
        /// </summary>
        private static void GenererLesAnalysesPourLesPeriodesDebutantes(Dictionary<int, bool> equipesQuiOntBesoinDUneAnalyse)
        {
            try
            {
                List<PeriodeRecrutement> periodes = PeriodesRecrutement_SVC.RechercherLesPeriodesDeRecrutementQuiDebutentAujourdhui();
                for (int i = 0; i < periodes.Count; i++)
                {
                    Competition competition = Competitions_SVC.RechercherCompetitionParId(periodes[i].IdCompetition);
                    // A competition that fails this check contributes no teams at all.
                    if (Competitions_SVC.EstCeQueLeChampionnatEstJouable(competition))
                    {
                        List<EquipeClub> equipes = EquipesClubs_SVC.RechercherEquipeParChampionnat(competition.Id);
                        for (int j = 0; j < equipes.Count; j++)
                        {
                            if (!equipesQuiOntBesoinDUneAnalyse.ContainsKey(equipes[j].IdEquipe))
                            {
                                if (equipes[j].TypeRecrutement == 0 || equipes[j].TypeRecrutement == 1)
                                    equipesQuiOntBesoinDUneAnalyse.Add(equipes[j].IdEquipe, false);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the scan; entries added before it stay in the caller's
                // dictionary.
                Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Marks with true each team of TypeRecrutement 0 or 1 in a competition whose recruitment
        /// window allows signings and that has at least one matching free player; true overwrites a
        /// false already in the dictionary.
        /// </summary>
        private static void GenererLesAnalysesPourLesGrosFreeAgents(Dictionary<int, bool> listeEquipesQuiOntBesoinDUneAnalyse)
        {
            try
            {
                List<CompetitionClub> competitions = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(true);
                for (int i = 0; i < competitions.Count; i++)
                {
                    PeriodeRecrutement periode = competitions[i].Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
                    // No period in progress counts as open; an open period with LimitesNbJoueurs
                    // of 0 or below skips the competition.
                    if (periode == null || periode.LimitesNbJoueurs > 0)
                    {
                        CompetitionNiveauMoyen niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(competitions[i]);
                        // The count uses the competition's sex and its Min_bon and Max_star
                        // bounds; any count above zero marks the competition's teams.
                        int nb_joueurs_libres = Joueurs_DAO.RechercherLeNombreDeJoueursLibres(competitions[i].Sexe, niveau.Min_bon, niveau.Max_star);
                        if (nb_joueurs_libres > 0)
                        {
                            List<EquipeClub> equipes = EquipesClubs_SVC.RechercherEquipeParChampionnat(competitions[i].Id);
                            for (int j = 0; j < equipes.Count; j++)
                            {
                                if (equipes[j].TypeRecrutement == 0 || equipes[j].TypeRecrutement == 1)
                                {
                                    if (!listeEquipesQuiOntBesoinDUneAnalyse.ContainsKey(equipes[j].IdEquipe))
                                        listeEquipesQuiOntBesoinDUneAnalyse.Add(equipes[j].IdEquipe, true);
                                    else
                                        listeEquipesQuiOntBesoinDUneAnalyse[equipes[j].IdEquipe] = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Fills team rosters from free players in two rounds, first the teams and free players
        /// selected with 0, then those selected with 1, all inside one transaction. The elapsed
        /// time is written to the console.
        /// </summary>
        public static void FaireLeRecrutementDesEquipesNonJouables()
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            SQLiteTransaction Transaction = Connexion_Bdd.CommencerTransaction();
            try
            {
                // Shared by every team in the round; each signing removes the player from it, so
                // teams handled earlier get first pick.
                List<Joueur> _joueursIndependant = Joueurs_DAO.RechercherTousLesJoueursProsLibres(0, Partie_Memoire.DateActuelle);

                // Teams without a championship are dropped, the rest are grouped per championship
                // and TypeRecrutement, and groups are ordered by competition Reputation, highest
                // first, so higher-Reputation competitions recruit first.
                var equipesNonNBA = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement(0, true, false,true, new List<byte> { 1, 0 }, false)
                    .Where(u => u.ChampionnatId != 0)
                    .GroupBy(u => new { u.ChampionnatId, u.TypeRecrutement })
                    .Select(u => new { Competition = Competitions_SVC.RechercherCompetitionParId(u.Key.ChampionnatId), TypeRecrutement = u.Key.TypeRecrutement, Liste = u.ToList() })
                    .OrderByDescending(u=> u.Competition.Reputation)
                    .ToList();

                for (int i = 0; i < equipesNonNBA.Count; i++)
                {
                    // Within a group, teams with higher Renomee recruit first; this sorted copy is
                    // used only by the per-team loop, while the NBA routine gets the group list in
                    // query order.
                    var liste = equipesNonNBA[i].Liste.OrderByDescending(u =>u.Renomee).ToList();
                    CompetitionNiveauMoyen niveau = null;
                    // TypeRecrutement 0 and 1 use the pro level table, 2 the espoir table with 19;
                    // any other value leaves niveau null and the group is skipped.
                    if (equipesNonNBA[i].TypeRecrutement == 1 || equipesNonNBA[i].TypeRecrutement == 0)
                        niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(equipesNonNBA[i].Competition.Reputation, equipesNonNBA[i].Competition.Sexe);
                    else if (equipesNonNBA[i].TypeRecrutement == 2)
                        niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(equipesNonNBA[i].Competition.Reputation, equipesNonNBA[i].Competition.Sexe, 19);
                    
                    if (niveau != null)
                    {
                        int nb_joueurs = niveau.NbJoueur;
                        // nb_annee_nba caps the NBA seasons a candidate may have: 100 for the NBA
                        // itself, 1 for a first division, 0 elsewhere, so lower divisions only
                        // take players with no NBA season.
                        int nb_annee_nba = 0;
                        if (equipesNonNBA[i].Competition.Id == Competition.LIGUE_NBA_ID)
                        {
                            nb_annee_nba = 100;
                            nb_joueurs = 15;
                        }
                        else 
                        if (equipesNonNBA[i].Competition.Division == 1)
                            nb_annee_nba = 1;

                        // NBA teams are filled together in passes by a separate routine; every
                        // other group is filled team by team, each up to niveau.NbJoueur.
                        if (equipesNonNBA[i].Competition.Id == Competition.LIGUE_NBA_ID)
                            FaireLeRecrutementDUnesEquipesNonJouablesNBA(equipesNonNBA[i].Liste, niveau, equipesNonNBA[i].Competition, _joueursIndependant, nb_annee_nba);
                        else
                        for (int j = 0; j < liste.Count; j++)
                        {
                            FaireLeRecrutementDUneEquipeNonJouable(liste[j], niveau, equipesNonNBA[i].Competition, _joueursIndependant, nb_annee_nba);
                        }
                    }
                }

                // The second round replaces the free list with the one selected with 1, so players
                // left over from the first round are not carried over.
                _joueursIndependant = Joueurs_DAO.RechercherTousLesJoueursProsLibres(1, Partie_Memoire.DateActuelle);

                var equipesEspoirs = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement(1, true, false, true, new List<byte> { 1, 0 }, false)
                    .Where(u => u.ChampionnatId != 0)
                    .GroupBy(u => new { u.ChampionnatId, u.TypeRecrutement })
                    .Select(u => new { Competition = Competitions_SVC.RechercherCompetitionParId(u.Key.ChampionnatId), TypeRecrutement = u.Key.TypeRecrutement, Liste = u.ToList() })
                    .OrderByDescending(u => u.Competition.Reputation)
                    .ToList();


                // Same grouping and level choice as the first round, but with no NBA branch and a
                // cap of 100 NBA seasons for every team.
                for (int i = 0; i < equipesEspoirs.Count; i++)
                {
                    var liste = equipesEspoirs[i].Liste.OrderByDescending(u =>u.Renomee).ToList();
                    CompetitionNiveauMoyen niveau = null;
                    if (equipesEspoirs[i].TypeRecrutement == 1 || equipesEspoirs[i].TypeRecrutement == 0)
                        niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(equipesEspoirs[i].Competition.Reputation, equipesEspoirs[i].Competition.Sexe);
                    else if (equipesEspoirs[i].TypeRecrutement == 2)
                        niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(equipesEspoirs[i].Competition.Reputation, equipesEspoirs[i].Competition.Sexe, 19);
                    
                    if (niveau != null)
                    {
                        for (int j = 0; j < liste.Count; j++)
                        {
                            FaireLeRecrutementDUneEquipeNonJouable(liste[j], niveau, equipesEspoirs[i].Competition, _joueursIndependant, 100);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            Connexion_Bdd.CommiterTransaction(Transaction);

            // Stopped after the commit, so the printed time includes the commit.
            sw.Stop();
            Console.WriteLine("Recrutement non jouable : " + sw.Elapsed.TotalMilliseconds + "ms");
        }

        /// <summary>
        /// Signs free players for one team until its roster reaches niveau.NbJoueur or 20 attempts
        /// have been made, whether or not they succeeded. The roster size is read once and then
        /// counted up locally on each signing.
        /// </summary>
        private static void FaireLeRecrutementDUneEquipeNonJouable(EquipeClub equipeClub, CompetitionNiveauMoyen niveau, 
            Competition competition,
            List<Joueur> _joueursLibres,
            int nb_annee_nba)
        {
            try
            {
                int nb_rec = 0;
                var random = Partie_Memoire.random;
                int nb_joueurs_categor = equipeClub.ListeJoueurs.Count;
                int nb_joueurs_attendu = niveau.NbJoueur;
                while (nb_joueurs_categor < nb_joueurs_attendu && nb_rec < 20)
                {
                    // index is a skip into the candidates ranked by Moyenne, from 0 to 4, so the
                    // pick is one of the five best rather than always the best.
                    int index = random.Next(0, 5);
                    int nat = -1;
                    // Once the team reaches either the USA or the foreigner limit, only players
                    // holding the team's country as nationality or second nationality are
                    // searched.
                    if (equipeClub.NbUSA >= competition.Regles.UsaMax || equipeClub.NbEtrangers >= competition.Regles.EtrangerMax)
                    {
                        nat = equipeClub.PaysId;
                    }
                    if (nat== -1)
                        index += nb_rec*random.Next(25, 30);

                    Joueur joueurSelectionne = RechercherJoueurPourLeRecrutementNonJouable(equipeClub.IdEquipe, equipeClub.Sexe, nat, index, nb_annee_nba, _joueursLibres);

                    if (joueurSelectionne!=null)
                    {
                        // The counter and the shared list are updated before the contract is made,
                        // so the player leaves the pool even if the signing call logs an
                        // exception.
                        nb_joueurs_categor++;
                        _joueursLibres.Remove(joueurSelectionne);
                        FaireSignerUnJoueurDansUneEquipeNonJouable(Joueurs_SVC.RechercherJoueurParId(joueurSelectionne.EtatCivil.IdJoueur), equipeClub);
                    }
                    nb_rec++;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Fills all NBA teams round-robin toward 14 players each: every pass gives at most one
        /// player to each team still short, so the best free players are spread across teams
        /// instead of going to the first one. No nationality limit applies here.
        /// </summary>
        private static void FaireLeRecrutementDUnesEquipesNonJouablesNBA(
            List<EquipeClub> equipes,
            CompetitionNiveauMoyen niveau,
            Competition competition,
            List<Joueur> _joueursLibres,
            int nb_annee_nba)
        {
            try
            {
                var random = Partie_Memoire.random; 
                bool valider = false;
                int nb_optimum = 14;
                // Repeats full passes over all teams until every team has nb_optimum players.
                // A further pass is made only while some short team still obtained a player from
                // the free list in the current pass.
                while(!valider)
                {
                    valider = true;
                    for (int i = 0; i < equipes.Count; i++)
                    {
                        var nb_joueurs_categor = equipes[i].ListeJoueurs.Count;
                        if (nb_joueurs_categor < nb_optimum)
                        {

                            int index = random.Next(0, 5);
                            int nat = -1;
                            Joueur joueurSelectionne = RechercherJoueurPourLeRecrutementNonJouable(equipes[i].IdEquipe, equipes[i].Sexe, nat, index, nb_annee_nba, _joueursLibres);
                            // Fewer candidates than the random skip: the best one left is taken,
                            // so null means the free list has none for this team.
                            if (joueurSelectionne == null && index > 0)
                                joueurSelectionne = RechercherJoueurPourLeRecrutementNonJouable(equipes[i].IdEquipe, equipes[i].Sexe, nat, 0, nb_annee_nba, _joueursLibres);

                                if (joueurSelectionne != null)
                                {
                                    _joueursLibres.Remove(joueurSelectionne);
                                    FaireSignerUnJoueurDansUneEquipeNonJouable(Joueurs_SVC.RechercherJoueurParId(joueurSelectionne.EtatCivil.IdJoueur), equipes[i]);
                                 }

                            // A further pass is requested only after a player has left
                            // _joueursLibres, so the number of passes can never exceed the list's
                            // size plus one.
                            if (joueurSelectionne != null && equipes[i].ListeJoueurs.Count < nb_optimum)
                                valider = false;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Returns the candidate at position index among players ranked by Moyenne, highest first,
        /// holding nat as nationality or second nationality (anyone when nat is -1) and having at
        /// most nb_annees_nba NBA seasons; null when fewer than index+1 match or the query throws.
        /// With 10 matching players, index 3 gives the 4th best and index 12 gives null.
        /// </summary>
        private static Joueur RechercherJoueurPourLeRecrutementNonJouable(int id_equipe, byte sexe, int nat,
            int index, int nb_annees_nba,
            List<Joueur> _joueursLibres)
        {
            Joueur joueur=null;
            try
            {
                joueur = _joueursLibres
                .Where(u => (nat == -1 || u.EtatCivil.Nationalite == nat || u.EtatCivil.Nationalite_bis == nat)
                && u.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(Competition.LIGUE_NBA_ID, true).AnneesEffectuees <= nb_annees_nba)
                .OrderByDescending(u => u.EtatCivil.Moyenne)
                .Skip(index)
                .FirstOrDefault();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

            return joueur;
        }

        /// <summary>
        /// Creates and accepts a contract for one player, with TypeRecrutement deciding its kind: 1
        /// gets Contrat_Normal_NouveauJoueur, 2 gets nothing, any other value a
        /// ContratJoueurSimple.
        /// </summary>
        private static void FaireSignerUnJoueurDansUneEquipeNonJouable(Joueur joueur, EquipeClub equipeClub)
        {
            try
            {
                ContratJoueur contrat = null;
                switch (equipeClub.TypeRecrutement)
                {
                    case 1://div NBA
                        // Runs from today to 1 July of the next calendar year, so a signing in
                        // March lasts about 16 months and one in August about 11. Salary is the
                        // estimated monthly salary converted with Convert.ToInt32; a value beyond
                        // int range throws and is logged below.
                        contrat = new Contrat_Normal_NouveauJoueur(
                            joueur.EtatCivil.IdJoueur, 
                            equipeClub.IdEquipe,
                            0, 
                            Partie_Memoire.DateActuelle, 
                            new DateTime(Partie_Memoire.DateActuelle.Year+1,7,1),
                            Partie_Memoire.DateActuelle, 
                            Convert.ToInt32(joueur.Aptitudes.SalaireMensuelEstime),
                            0, 
                            0, 
                            0, 
                            0, 
                            0, 
                            0, 
                            0, 
                            1);
                        // Faire signer le joueur
                        Contrats_SVC.AccepterContratJoueurLibreContrat(joueur, contrat);
                        break;

                    case 2://espoir
                        // No contract is created for espoir teams; callers have already removed
                        // the player from their free list.
                        break;
		   
					default:
                        // Same dates and salary rule as the case 1 contract.
                        contrat = new ContratJoueurSimple(
                     joueur.EtatCivil.IdJoueur,
                     equipeClub.IdEquipe,
                     0,
                     Partie_Memoire.DateActuelle,
                     new DateTime(Partie_Memoire.DateActuelle.Year+1, 7, 1),
                     Convert.ToInt32(joueur.Aptitudes.SalaireMensuelEstime),
                     false,
                     false,
                     0,
                     0,
                     0,
                     0,
                     Partie_Memoire.DateActuelle,
                     0,
                     0,
                     0,
                     0, 
                     false,
                     false,
                     0, 
                     0);
						Contrats_SVC.AccepterContratJoueurLibreContrat(joueur, contrat);
                        break;

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Renews contracts team by team for each championship group, inside one transaction,
        /// skipping every championship whose recruitment period in progress has a non-zero
        /// Renouvellement.
        /// </summary>
        public static void RenouvelerContrats()
        {
            SQLiteTransaction Transaction = Connexion_Bdd.CommencerTransaction();
            try
            {
                List<ContratJoueur> contrats_en_cours_equipe = null;
                Random random = Partie_Memoire.random;
                var equipesParCompetition = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement(100,true, true, true,new List<byte>{1,0},false)
                    .GroupBy(u => u.ChampionnatId)
                    .ToList();

                for (int i = 0; i < equipesParCompetition.Count; i++)
                {
                    var cle_compet = equipesParCompetition[i].Key;
                    bool championnatJouable = Competitions_SVC.EstCeQueLeChampionnatEstJouable(cle_compet);
                    PeriodeRecrutement periode_recrutement = null;
                    CompetitionClub competition_club = null;
                    CompetitionNiveauMoyenPro categorie_club = null;
                    // For a key of 0 or below nothing is loaded, so the period stays null, renewal
                    // still runs, and the renewal routines receive null competition, category and
                    // level.
                    if (cle_compet > 0)
                    {
                        competition_club = CompetitionsClubs_SVC.RechercherCompetitionParId(cle_compet);                     
                        categorie_club = CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(
                            competition_club.Reputation, 
                            competition_club.Sexe);
                        periode_recrutement = competition_club.Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
                    }

                    if (periode_recrutement == null || periode_recrutement.Renouvellement == 0)
                    {
                        var liste_equi = equipesParCompetition[i].ToList();
                        CompetitionNiveauMoyen niveau_de_hier = null;
                        for (int j = 0; j < liste_equi.Count; j++)
                        {
                            // The level is recomputed per team from the competition and its pro
                            // category, and is null when no competition was loaded.
                            niveau_de_hier = competition_club != null 
                                ? CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyenDeLEquipePourRecrutement(liste_equi[j],
                                competition_club, categorie_club) : null;
                            // Contracts are fetched per team just before its renewal call.
                            contrats_en_cours_equipe = Contrats_SVC.RechercherContratsEquipe(liste_equi[j].IdEquipe);
                            // TypeRecrutement 1 goes to the NBA renewal; every other value, 0
                            // included, goes to the non-NBA one.
                            switch (liste_equi[j].TypeRecrutement)
                            {
                                case 1:
                                    //NBA
                                    RenouvelerEquipeNBA(liste_equi[j], contrats_en_cours_equipe, niveau_de_hier,
                                        categorie_club, competition_club, championnatJouable);
                                break;

                                default:
                                    RenouvelerEquipeNonNBA(liste_equi[j], contrats_en_cours_equipe, niveau_de_hier,
                                        categorie_club, competition_club, championnatJouable);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A single try wraps all groups, so one exception ends the run for the remaining
                // teams; the commit after it still runs.
                Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            Connexion_Bdd.CommiterTransaction(Transaction);
        }
    }
}
