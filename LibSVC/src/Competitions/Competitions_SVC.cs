/*
 * Acts as the entry point for competition lookups, match aftermath and season-level upkeep, and
 * delegates most of the work to club, national, calendar, standings and event services. A
 * competition id is routed by its value: 0 gives a friendly, ids below 10000 go to club
 * competitions and higher ids go to national-team competitions, and most other methods start from
 * that lookup. After a match, FinMatchs updates supporter satisfaction, standings and summaries.
 * The playoff methods read finished series results from SQLite and remove series games that are no
 * longer needed. Changes to whether a competition is playable are either run at once or stored as
 * events dated at season end. Most methods catch exceptions, log them through Monitoring and
 * return a default value.
 */
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibBDD;
using LibTRANSVERSE.Helper;
using LibTRANSVERSE;
using LibDAO.Competitions;
using LibDAO.Statistiques;
using LibDAO.Calendriers;
using LibDAO.Evenements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Amicaux;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Coupes;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Regles;
using LibMETIER.Classements;
using LibMETIER.Calendrier;
using LibMETIER.Joueurs;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Simulations;
using LibLOCA;
using LibCONSTANTES;
using LibSVC.Evenements;
using LibSVC.Competitions.Phases;
using LibMEMOIRE.Championnats;
using LibSVC.Competitions.Resumes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Nationales;
using LibMETIER.Evenements;
using LibDAO.Objectifs;
using LibSVC.Objectifs;
using LibSVC.Recompenses;
using LibMETIER.Recompenses;
using LibMETIER.Objectifs;
using LibCONSTANTES.Competitions;

namespace LibSVC.Competitions
{
    public class Competitions_SVC
    {
        /// <summary>
        /// Prefix for the Monitoring messages written by the catch blocks below.
        /// </summary>
        private const string nomClasse = "Competitions_SVC";

        public static Competition RechercherCompetitionParId(int id_competition)
        {
            Competition competition = null;
            try
            {
                // Routing by id value: 0 builds a new friendly each call, 1 to 9999 (and any
                // negative id) go to the club service, 10000 and above go to the national service.
                // If the lookup throws, the exception is logged and null is returned.
                if (id_competition == 0)
                    competition = new CompetitionAmicale();
                else if (id_competition < 10000)
                    competition = Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(id_competition);
                else
                    competition = Nationales.CompetitionsNationales_SVC.RechercherCompetitionParId(id_competition);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherCompetitionParId"));
            }

            return competition;
        }

        public static List<Competition> RechercherToutesLesCompetitions(bool jouable = false)
        {
            List<Competition> competitions = new List<Competition>();
            // Club competitions come first in the result, then national ones; the jouable filter
            // applies only to the club half.
            competitions.AddRange(Clubs.CompetitionsClubs_SVC.RechercherToutesLesCompetitions(jouable));
            competitions.AddRange(Nationales.CompetitionsNationales_SVC.RechercherToutesLesCompetitions());
            return competitions;
        }

        public static int RechercherCompetitionAuHasard()
        {
            int result = 0;
            // Next(0, 10) returns 0 to 9, so values 0 to 6 pick a club competition (7 chances in
            // 10) and 7 to 9 pick a national one.
            if (Partie_Memoire.random.Next(0, 10) < 7)
            {
                result = Clubs.CompetitionsClubs_SVC.RechercherCompetitionAuHasard();
            }
            else
            {
                result = CompetitionsNationales_Memoire.RechercherCompetitionAuHasard();
            }

            return result;
        }

        public static byte RechercherLeSexeDeLaCompetition(int id_competition)
        {
            // Expects a resolvable id: when RechercherCompetitionParId returns null after a logged
            // exception, reading Sexe throws NullReferenceException to the caller.
            return RechercherCompetitionParId(id_competition).Sexe;
        }

        public static Competition RechercherCompetitionDepuisLesParametres(int id_competition, byte type_competition, int pays_id, byte sexe)
        {
            Competition comp = null;
            try
            {
                // Friendlies are checked first, so a friendly tied to a real competition gets a
                // CompetitionAmicale built from that competition rather than the competition
                // itself.
                if (type_competition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                {
                    if (id_competition > 0)
                        comp = new CompetitionAmicale(RechercherCompetitionParId(id_competition));
                    else
                        comp = new CompetitionAmicale();
                }
                else if (id_competition > 0)
                {
                    // For any other type, a positive id is enough to load the stored competition,
                    // whatever type_competition says.
                    comp = RechercherCompetitionParId(id_competition);
                } 
                else if (type_competition == Competitions_CONSTANTES.TYPE_COMPETITION_CLUB_COUPE)
                {
                    // A club cup with no id is logged through Monitoring.Exception with a null
                    // exception, then built from the country and sex alone.
                    Monitoring.Exception(null, "RechercherCompetitionDepuisLesParametres, we found a cup for id_pays=" + pays_id + " and sex=" + sexe);
                    comp = new CompetitionCoupe(pays_id, sexe);
                }
                else
                {
                    // Any other type with no id falls back to a bare Competition.
                    comp = new Competition();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherCompetitionDepuisLesParametres"));
            }

            return comp;
        }

        public static byte RechercherAvancementDeLaCompetition(int id_competition)
        {
            return Championnats_DAO.RechercherAvancementDuChampionnat(id_competition);
        }

        public static void RemplirEquipesCompetitions(Competition competition)
        {
            try
            {
                // The same connection is passed to both RemplirListeEquipe calls and is closed at
                // the end only when the second item of the connection info is true.
                DatabaseInfos current = Connexion_Bdd.getCurrentSQLiteConnection();

                // Only club competitions are filled; for other kinds the method only does the
                // connection handling.
                if (competition is CompetitionClub)
                {
                    // The linked espoir competition, when its id is above 0, gets its team list
                    // filled for the same year right after the main one.
                    int espoir_id = CompetitionsClubs_SVC.RechercherIdCompetitionEspoirAssociee(competition.Id);
                    CompetitionsClubs_SVC.RechercherCompetitionParId(competition.Id).RemplirListeEquipe(current.Item1, Partie_Memoire.DateActuelle.Year);

                    if (espoir_id > 0)
                    {
                        CompetitionsClubs_SVC.RechercherCompetitionParId(espoir_id).RemplirListeEquipe(current.Item1, Partie_Memoire.DateActuelle.Year);
                    }
                }

                if (current.Item2) current.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RemplirEquipesCompetitions"));
            }
        }

        public static List<Competition> RechercherToutesLesCompetitions(string[] mots)
        {
            List<Competition> list = RechercherToutesLesCompetitions(false);
            // Loads all club and national competitions without the playable filter, then lets the
            // filter service sort them by the given words.
            return Filtres_Competitions_SVC.TrierSelonNom(mots, list);
        }

        public static List<Competition> RechercherToutesLesCompetitionsQuiOntDesRecompensesSemaines()
        {
            return RechercherToutesLesCompetitions(false).Where(u => u.Regles.InformationsRecompenses.AuMoinsUneRecompenseSemaineAGenerer).ToList();
        }

        public static List<Competition> RechercherToutesLesCompetitionsDansLesquellesLEquipeEstEngagee(LibMETIER.Equipes.Equipe equipe)
        {
            List<Competition> competitions = new List<LibMETIER.Competitions.Competition>();
            // Each tuple is read as Item1 = competition id, Item2 = country id, Item3 =
            // competition type; note the argument order below swaps Item2 and Item3 to match
            // RechercherCompetitionDepuisLesParametres.
            List<Tuple<int, int, byte>> list = Championnats_DAO.RechercherToutesLesCompetitionsDansLesquellesLEquipeEstEngagee(equipe.IdEquipe);
            
            for (int i = 0; i < list.Count; i++)
            {
                Competition comp = RechercherCompetitionDepuisLesParametres(list[i].Item1, list[i].Item3, list[i].Item2, equipe.Sexe);
                // Null results come from logged lookup failures and are dropped, so the list can
                // be shorter than the DAO rows.
                if (comp != null)
                    competitions.Add(comp);
            }

            return competitions;
        }

        public static List<int> RechercherLesEquipesDeLaCompetitionDepuisLeCalendrier(Competition _competition)
        {
            List<int> list = new List<int>();

            try
            {
                List<CalendrierMatch> list2 = Calendrier_DAO.RechercherMatchParChampionnat(_competition.Id);
                // Collects distinct non-zero team ids in order of first appearance; for matches
                // A-B, B-C, 0-A the result is [A, B, C]. A zero team id is skipped.
                for (int i = 0; i < list2.Count; i++)
                {
                    if (list2[i].EquipeHome != 0 && !list.Contains(list2[i].EquipeHome))
                        list.Add(list2[i].EquipeHome);
                    if (list2[i].EquipeAway != 0 && !list.Contains(list2[i].EquipeAway))
                        list.Add(list2[i].EquipeAway);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesDeLaCompetitionDepuisLeCalendrier"));
            }

            return list;
        }

        public static string RechercherLeResumeDeLaJourneeString(Competition competition, PhaseCompetition phase, short annee, byte journee, GererRecompensesJoueurs_SVC stats)
        {
            string str = string.Empty;
            try
            {
                Monitoring.DebuterMesureTemps();
                // The summary is built from the statistics already gathered in stats, so the
                // caller must fill them before asking for the text.
                RoundSummary roundSummary = new RoundSummary(stats.ListeStatistiques);

                if (phase is PhaseClassement)
                {
                    // TypeClassement 0 is a classic table, 1 groups and 2 conferences; any other
                    // value, or a phase that is not a PhaseClassement, leaves the empty string.
                    switch (phase.TypeClassement)
                    {
                        case 0:
                            str = roundSummary.DetermineSentencesClassic(competition, phase, annee, journee);
                            break;
                        case 1:
                            str = roundSummary.DetermineSentencesGroups(competition, phase, annee, journee);
                            break;
                        case 2:
                            str = roundSummary.DetermineSentencesConference(competition, phase, annee, journee);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeResumeDeLaJourneeString"));
                return string.Empty;
            }

            return str;
        }

        public static bool EstCeQueLeChampionnatEstJouable(int id_competition)
        {
            // Ids of 0 or below return false without a lookup, so a friendly (id 0) never counts
            // as playable here.
            if(id_competition > 0)
            {
                return EstCeQueLeChampionnatEstJouable(RechercherCompetitionParId(id_competition));
            }

            return false;
        }

        public static bool EstCeQueLeChampionnatEstJouable(Competition competition)
        {
            // A competition counts as playable whenever its TypeDeSimulation is not 0.
            return competition.TypeDeSimulation != 0;
        }

        public static bool EstCeQueUnChampionnatEstJouable(List<CompetitionClub> liste)
        {
            for (int i = 0; i < liste.Count; i++)
            {
                // Stops at the first playable competition; an empty list gives false.
                if (EstCeQueLeChampionnatEstJouable(liste[i])) return true;
            }
            return false;
        }

        public static void FairePasserUneCompetitionNonJouable(int id_competition)
        {
            try
            {
                // The switch date is 30 June of the year after GetAnneeDebut(). Once the current
                // date has reached it, the event is built and started now; before it, the same
                // event is stored for that date.
                DateTime date = new DateTime(Calculs.GetAnneeDebut() + 1, 6, 30);
                if (Partie_Memoire.DateActuelle >= date)
                {
                    // The Evenement is built only to carry the date and argument into Start; its
                    // id is 0.
                    Evenement evenement = new Evenement(0, Convert.ToByte(date.Day), Convert.ToByte(date.Month), Convert.ToInt16(date.Year),
                        new PasserUneCompetitionNonJouable(), id_competition);
                    ReqEvenement req = new ReqEvenement();
                    req.Evenement = evenement;
                    evenement.Fonction.Start(req);
                }
                else
                {
                    Evenements_SVC.AjouterEvenement(0, date, new PasserUneCompetitionNonJouable(), id_competition);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FairePasserUneCompetitionNonJouable"));
            }
        }

        public static void FairePasserUneCompetitionJouable(int id_competition, byte type_simulation)
        {
            try
            {
                // Same date rule as FairePasserUneCompetitionNonJouable, with type_simulation
                // passed as the extra event argument.
                DateTime date = new DateTime(Calculs.GetAnneeDebut() + 1, 6, 30);
                if (Partie_Memoire.DateActuelle >= date)
                {
                    Evenement evenement = new Evenement(0, Convert.ToByte(date.Day), Convert.ToByte(date.Month), Convert.ToInt16(date.Year),
                        new PasserUneCompetitionJouable(), id_competition, type_simulation);
                    ReqEvenement req = new ReqEvenement();
                    req.Evenement = evenement;
                    evenement.Fonction.Start(req);
                }
                else
                {
                    Evenements_SVC.AjouterEvenement(0, date, new PasserUneCompetitionJouable(), id_competition, type_simulation);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FairePasserUneCompetitionJouable"));
            }
        }

        public static void MettreAJourLesTypesDeSimulationDesCompetitions(List<Competition> _competitions)
        {
            try
            {
                // All updates share one transaction; if any update throws, the commit is skipped
                // and the exception is logged.
                System.Data.SQLite.SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();

                for (int i = 0; i < _competitions.Count; i++)
                {
                    MettreAJourLeTypeDeSimulationDUneCompetition(_competitions[i]);
                }

                Connexion_Bdd.CommiterTransaction(transaction);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MettreAJourLesTypesDeSimulationDesCompetitions"));
            }
        }

        public static void MettreAJourLeTypeDeSimulationDUneCompetition(Competition competition)
        {
            // The competition's own row is written first, then each associated competition is
            // loaded again by id, given the same TypeDeSimulation and saved, so linked
            // competitions keep the same mode.
            Championnats_DAO.MettreAJourLeTypeDeSimulationDUneCompetition(competition);
            
            for (int i = 0; i < competition.CompetitionsAssociees.Count; i++)
            {
                Competition associee = RechercherCompetitionParId(competition.CompetitionsAssociees[i].IdCompetition);
                associee.TypeDeSimulation = competition.TypeDeSimulation;
                Championnats_DAO.MettreAJourLeTypeDeSimulationDUneCompetition(associee);
            }
        }

        public static bool EstCeQueLaCompetitionSeraJouableAPartirDeLaSaisonProchaine(int id_competition, ref byte type_simulation)
        {
            // Only the first matching event is read: its Arg_id2 is copied into type_simulation.
            // When none exists, type_simulation keeps the caller's value and false is returned.
            List<IEvenement> list = Evenement.rechercherEvenementsParArgIdEtFonction("competitionJouableAPartirDeLaSaisonProchaine", id_competition);
            if(list.Count > 0)
            {
                type_simulation = (byte)list[0].Arg_id2;
                return true;
            }
            else
                return false;
        }

        public static bool EstCeQueLaCompetitionNeSeraPlusJouableLaSaisonProchaine(int id_competition)
        {
            // True as soon as at least one event with this function name exists for the id.
            List<IEvenement> list = Evenement.rechercherEvenementsParArgIdEtFonction("competitionNonJouableAPartirDeLaSaisonProchaine", id_competition);
            if (list.Count > 0)
            {
                return true;
            }
            else
                return false;
        }

        public static void AnnulerLEvenementPassageCompetitionJouable(int id_competition)
        {
            // Removes every matching event, not just the first, so repeated scheduling is fully
            // undone.
            List<IEvenement> list = Evenement.rechercherEvenementsParArgIdEtFonction("competitionJouableAPartirDeLaSaisonProchaine", id_competition);
            for (int i = 0; i < list.Count; i++)
            {
                Evenements_SVC.SupprimerEvenement(list[i]);
            }
        }

        public static void AnnulerLEvenementPassageCompetitionNonJouable(int id_competition)
        {
            // Same removal as AnnulerLEvenementPassageCompetitionJouable, for the events with the
            // non-playable function name.
            List<IEvenement> list = Evenement.rechercherEvenementsParArgIdEtFonction("competitionNonJouableAPartirDeLaSaisonProchaine", id_competition);
            for (int i = 0; i < list.Count; i++)
            {
                Evenements_SVC.SupprimerEvenement(list[i]);
            }
        }

        public static void UpdateAvancementChampionnat(int id_competition, byte avancement)
        {
            Championnats_DAO.updateAvancementChampionnat(id_competition, avancement);
        }

        public static void AjouterAvancementChampionnat(int id_competition, byte avancement)
        {
            Championnats_DAO.AjouterAvancementChampionnat(id_competition, avancement);
        }

        public static void FinMatchs(LibMETIER.Calendrier.CalendrierMatch cm, int id_vic, int id_def, int score_home, int score_away, bool Playoff, bool save_changes)
        {
            try
            {
                Competition competition = null;
                // Both satisfaction rows are loaded for every match, friendlies included, and are
                // saved at the end whatever branch runs.
                Satisfaction sat = Satisfaction_DAO.RechercheSatisfactionByIdEquipe(id_vic);
                Satisfaction sat2 = Satisfaction_DAO.RechercheSatisfactionByIdEquipe(id_def);
                
                if (cm.Type_competition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                {
                    // The extra steps in this block are skipped for friendlies.
                    Statistiques.StatistiqueComplementaireEquipe_SVC.AjouterVictoireALaSerie(id_vic, id_def, cm.IdCompetition);

                    // sat and sat2 are passed by ref, so the versions saved at the end are the
                    // ones after supporter reaction.
                    Objectifs.Satisfaction_SVC.SatisfactionSupporterApresMatch1(cm, ref sat, ref sat2, score_home, score_away, Playoff);

                    competition = RechercherCompetitionParId(cm.IdCompetition);
                    FinMatchsSelonChampionnat(competition, cm, id_vic, id_def, score_home, score_away, Playoff, save_changes);

                    // Mise à jour du classement du championnat
                    if (!Playoff)
                    {
                        Competitions_Memoire.DemanderAFaireLeClassement(cm.IdCompetition);
                        Competitions_Memoire.SetJourneeChampionnat(cm.IdCompetition, cm.Journee, cm.IdPhase);
                    }
                }

                // A match summary is sent only when the player's club or national team is on
                // either side and both team ids are above 0.
                if ((cm.EquipeHome == Partie_Memoire.Equipe_id ||
                     cm.EquipeAway == Partie_Memoire.Equipe_id ||
                     cm.EquipeHome == Partie_Memoire.EquipeNationaleId ||
                     cm.EquipeAway == Partie_Memoire.EquipeNationaleId)
                    &&
                    (cm.EquipeHome > 0 && cm.EquipeAway > 0)
                   )
                {
                    // Scores of exactly 30-0 or 0-30 send no summary; any other score, such as
                    // 30-1, still does.
                    if ((score_home != 30 || score_away != 0)
                        && (score_home != 0 || score_away != 30))
                    {
                        simulation.EnvoyerResumeMatch(cm, id_vic, id_def, score_home, score_away);
                    }
                }

                Satisfaction_DAO.UpdateUneSatisfaction(sat2);
                Satisfaction_DAO.UpdateUneSatisfaction(sat);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinMatchs"));
            }
        }

        /// <summary>
        /// Actions après un match en fonction de sa compétition
        /// </summary>
        /// <param name="competition">Competition</param>
        /// <param name="cm">CalendrierMatch</param>
        /// <param name="id_vic">int : vainqueur</param>
        /// <param name="id_def">int : perdant</param>
        /// <param name="score_home">int : score domicile</param>
        /// <param name="score_away">int : score exterieur</param>
        /// <param name="Playoff">bool : Est-ce un match de playoff</param>
        /// <param name="save_changes">bool : Sauvegarde des changements dans les données persistantes</param>
        public static void FinMatchsSelonChampionnat(Competition competition, CalendrierMatch cm, int id_vic, int id_def, int score_home, int score_away, bool Playoff, bool save_changes)
        {
            // The match's phase is looked up by id in the competition rules.
            PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisId(cm.IdPhase, true);
            // A missing phase or one with TypeClassement 255 leaves wins and losses untouched.
            if (phase != null && phase.TypeClassement != 255)
            {
                Classements_SVC.MettreAJourLesVictoiresDefaitesApresUnMatch(competition, cm, id_vic, id_def, phase);
            }
        }

        public static void CreerCalendrierCompetition(int id_competition)
        {
            try
            {
                Competition compet = RechercherCompetitionParId(id_competition);
                // The stored progress byte is used as the phase index, so the calendar is made for
                // the phase the competition has reached.
                byte ordre_phase = RechercherAvancementDeLaCompetition(compet.Id);
                PhaseCompetition phase = compet.Regles.RechercherPhaseDepuisIndex(ordre_phase);

                // No calendar is made when the index matches no phase or when the phase service
                // says the phase must wait.
                if (phase != null && !Phases_SVC.EstCeQueLaPhaseDoitAttendre(phase))
                    phase.CreerCalendrierPhase(compet);
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierCompetition"));
            }
        }

        public static void VerifierPlay(int id_champ, int index_match, int tour, int conference, int groupe, int finale, int id_phase)
        {
            try
            {
                DatabaseInfos current = Connexion_Bdd.getCurrentSQLiteConnection();
                Competition competition = RechercherCompetitionParId(id_champ);
                // Assumes id_phase names an elimination phase; any other phase type makes the cast
                // throw, and the exception is logged.
                PhaseElimination phase = (PhaseElimination)competition.Regles.RechercherPhaseDepuisId(id_phase, true);
                int nombre_de_match = phase.NombreMatchs;
                if (finale == 1)
                {
                    // finale == 1 switches to the final's series length.
                    nombre_de_match = phase.NombreMatchsFinale;
                }

                // Conference and group filter passed to the DAO below as a text fragment; the main
                // query binds the same values as parameters.
                string arg_conf_group = " AND DYN_playoff_correspondance.conference=" + conference + " AND DYN_playoff_correspondance.groupe=" + groupe;
                // Wins needed is half the series length rounded up: 3 games need 2 wins, 5 need 3,
                // while 1 or 2 games need 1, which sends the tie to the aggregate-goals rule
                // below.
                int nb_victoire_necessaire = Convert.ToInt32(Math.Ceiling(nombre_de_match / 2.0));
                int current_annee = Calculs.GetAnneeDebut();
                // Returns one row per finished game of this tie (competition, phase, round,
                // current season, match index, conference, group); the IN clause keeps only games
                // with a stored result.
                string cmdText = "SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score, DYN_resultat.away_score FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier WHERE " +
                    "DYN_calendrier.match_id=DYN_playoff_correspondance.id_match " +
                    " AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) " +
                    " AND DYN_resultat.id_match = DYN_calendrier.match_id " +
                    " AND DYN_playoff_correspondance.id_competition=@id_competition " +
                    " AND DYN_playoff_correspondance.id_phase=@id_phase " +
                    " AND DYN_playoff_correspondance.tour=@tour " +
                    " AND DYN_playoff_correspondance.annee=@annee " +
                    " AND DYN_playoff_correspondance.index_match=@index_match " +
                    " AND DYN_playoff_correspondance.conference=@conference AND DYN_playoff_correspondance.groupe=@groupe";

                using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(cmdText, current.Item1))
                {
                    command.Parameters.AddWithValue("@id_competition", id_champ);
                    command.Parameters.AddWithValue("@id_phase", id_phase);
                    command.Parameters.AddWithValue("@tour", tour);
                    command.Parameters.AddWithValue("@annee", current_annee);
                    command.Parameters.AddWithValue("@index_match", index_match);
                    command.Parameters.AddWithValue("@conference", conference);
                    command.Parameters.AddWithValue("@groupe", groupe);

                    using (System.Data.SQLite.SQLiteDataReader reader = command.ExecuteReader())
                    {
                        int victoires_home = 0;
                        int victoires_away = 0;
                        int j = 0;
                        int[] array = new int[2];
                        int goals_home = 0;
                        int goals_away = 0;

                        while (reader.Read())
                        {
                            // The first row fixes the two sides: array[0] is its home team,
                            // array[1] its away team, and all later wins and goals are credited to
                            // these two slots.
                            if (j == 0)
                            {
                                array[0] = Convert.ToInt32(reader["equipe_home"]);
                                array[1] = Convert.ToInt32(reader["equipe_away"]);
                            }

                            int scoreHome = Convert.ToInt32(reader["home_score"]);
                            int scoreAway = Convert.ToInt32(reader["away_score"]);

                            // A home win goes to whichever fixed slot holds that row's home team.
                            // Example: first row A-B, second row B-A ending 80-70, so B won at
                            // home and the row's home team is not A; victoires_away rises and
                            // goals are swapped to keep A's points in goals_home.
                            if (scoreHome > scoreAway)
                            {
                                if (array[0] == Convert.ToInt32(reader["equipe_home"]))
                                {
                                    victoires_home++;
                                    goals_home += scoreHome;
                                    goals_away += scoreAway;
                                }
                                else
                                {
                                    victoires_away++;
                                    goals_home += scoreAway;
                                    goals_away += scoreHome;
                                }
                            }
                            else
                            {
                                if (array[1] == Convert.ToInt32(reader["equipe_away"]))
                                {
                                    victoires_away++;
                                    goals_home += scoreHome;
                                    goals_away += scoreAway;
                                }
                                else
                                {
                                    victoires_home++;
                                    goals_home += scoreAway;
                                    goals_away += scoreHome;
                                }
                            }

                            // j counts finished games, used below to tell whether all legs of an
                            // aggregate tie are done.
                            j++;
                        }

                        reader.Close();
                        int winner = 0;

                        // With one win needed the winner is chosen on total goals; equal totals
                        // give array[1].
                        if (nb_victoire_necessaire == 1)
                        {
                            if (goals_home > goals_away)
                                winner = array[0];
                            else
                                winner = array[1];
                        }
                        else if (victoires_home >= nb_victoire_necessaire) winner = array[0];
                        else if (victoires_away >= nb_victoire_necessaire) winner = array[1];

                        // Work is done only once one side has reached the win threshold and, for
                        // series decided on aggregate, every leg has been played. Until then the
                        // series is left open and later matches stay scheduled.
                        if ((victoires_home >= nb_victoire_necessaire || victoires_away >= nb_victoire_necessaire)
                            && (nb_victoire_necessaire > 1 || j >= nombre_de_match))
                        {
                            // For series of several games, the remaining unplayed games of the tie
                            // are removed together with their verifyplayoff events and playoff
                            // correspondence rows, so they are never played.
                            if (nb_victoire_necessaire > 1)
                            {
                                List<PlayoffsCorrespondance> list2 = ChampionnatRegulier_Calendrier_DAO.RechercherMatchPlayoffsNotInResultats(id_champ, tour, Calculs.GetAnneeDebut(), index_match, id_phase, arg_conf_group);
                                for (int k = 0; k < list2.Count; k++)
                                {
                                    int match_id = list2[k].IdMatch;
                                    Calendrier_DAO.SupprimerUnMatch(match_id);
                                    Evenement.supprimerEvenementsParArgId1234EtFonction("verifyplayoff", id_champ, index_match, tour, match_id);
                                    Calendrier_DAO.SupprimerCorrespondancePlayoffs(id_champ, match_id);
                                }
                            }

                            // Round 80 in the last phase of the rules gets the loser's
                            // disappointment, taken as the side opposite winner.
                            if (tour == 80 && phase.Ordre == competition.Regles.ListePhases.Count - 1)
                            {
                                Joueurs.EtatJoueurs_SVC.AjouterDeceptionDefaiteEnFinale(winner == array[0] ? array[1] : array[0], id_champ, phase.Ordre);
                            }
                        }
                    }
                }

                // The shared connection is reset only when the second item of the connection info
                // is true.
                if (current.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("VerifierPlay"));
            }
        }

        public static void AvancerVirerPlayoff(int matchid)
        {
            int equipe1 = 0;
            int equipe2 = 0;
            try
            {
                CalendrierMatch calendrier = Calendrier_SVC.RechercherMatchParId(matchid);
                equipe1 = calendrier.EquipeHome;
                equipe2 = calendrier.EquipeAway;
                Evenements_DAO evenements_DAO = new Evenements_DAO();
                // Finds every verifyplayoff event whose fourth argument is this match id.
                List<IEvenement> evenementsParArgId4EtFonction = Evenement.rechercherEvenementsParArgId4EtFonction("verifyplayoff", matchid);

                for (int i = 0; i < evenementsParArgId4EtFonction.Count; i++)
                {
                    // Event arguments map to VerifierPlay as Arg_id competition, Arg_id2 match
                    // index, Arg_id3 round, Arg_id5 conference, Arg_id7 group, Arg_id9 final flag
                    // and Arg_id6 phase id.
                    VerifierPlay(evenementsParArgId4EtFonction[i].Arg_id, evenementsParArgId4EtFonction[i].Arg_id2, evenementsParArgId4EtFonction[i].Arg_id3, evenementsParArgId4EtFonction[i].Arg_id5, evenementsParArgId4EtFonction[i].Arg_id7, evenementsParArgId4EtFonction[i].Arg_id9, evenementsParArgId4EtFonction[i].Arg_id6);
                    // Each event is deleted right after it runs, so a match triggers its series
                    // check once.
                    Evenements_SVC.SupprimerEvenement(evenementsParArgId4EtFonction[i]);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AvancerVirerPlayoff"));
            }
        }

        public static void AjouterLeClassementPoulePourLesEquipes(Competition competition, short annee, int nb_debut_groupe, PhaseCompetition phase, List<List<int>> equipesQualifiees)
        {
            try
            {
                // The budget offset is read for the phase after this one (phase.Ordre + 1).
                int decalage_budget = Phases_SVC.RechercherDecalageBudget(competition, (byte)(phase.Ordre + 1));
                List<ObjectifCompetition> liste_d_objectifs = Objectifs_SVC.RechercherTousLesObjectifsSTADUneCompetition(competition, phase.Ordre);
                List<LibMETIER.Equipes.Equipe> liste_d_equipes = new List<LibMETIER.Equipes.Equipe>();

                for (int k = 0; k < equipesQualifiees.Count; k++)
                {
                    // All qualified teams from every group are loaded once and the same full list
                    // is passed to each standings call.
                    liste_d_equipes.AddRange(equipesQualifiees[k].Select(u => Equipes_SVC.RechercherEquipeParId(u)).ToList());
                }

                for (int i = 0; i < equipesQualifiees.Count; i++)
                {
                    // Groups are numbered from nb_debut_groupe: with nb_debut_groupe 2 and three
                    // groups, they become 2, 3 and 4.
                    byte numero_de_groupe = (byte)(nb_debut_groupe + i);
                    for (int j = 0; j < equipesQualifiees[i].Count; j++)
                    {
                        // Each team starts at its order in its group (j + 1) with the three
                        // counters after it set to 0.
                        Classements_SVC.AjouterClassementEquipePoules(
                            competition,
                            equipesQualifiees[i][j],
                            annee,
                            numero_de_groupe,
                            phase,
                            (byte)(j + 1), 0, 0, 0,
                            liste_d_objectifs,
                            liste_d_equipes,
                            decalage_budget);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLeClassementPoulePourLesEquipes"));
            }
        }

        public static string GetLienLogo(int id_championnat)
        {
            string abreviation_logo = RechercherCompetitionParId(id_championnat).AbrevLogo;
            return GetLienLogo(abreviation_logo);
        }

        public static string GetLienLogo(Competition competition)
        {
            return GetLienLogo(competition.AbrevLogo);
        }

        public static string GetLienLogo(string abreviation_logo)
        {
            // Si moddé, on remplace l'image du dossier sélectionné par le moddeur
            string str = Path.Combine(Partie_Memoire.PATH_FOLDER_MODDING, "league_logos", abreviation_logo + ".png");
            if (Partie_Memoire.PATH_FOLDER_MODDING.Length > 0 && File.Exists(str))
            {
                return str;
            }
            else
            {
                // An empty string means no modded logo; callers get no built-in fallback path from
                // here.
                return string.Empty;
            }
        }

        public static string RechercherPhaseFromChampionnat(int id_competition, int id_phase, int journee)
        {
            string str = string.Empty;
            try
            {
                // Phase id 255 means the competition is over and gives the localized
                // COMPETITION_TERMINEE text.
                if (id_phase == 255)
                {
                    str = Localisation.GetStringFromResources("COMPETITION_TERMINEE");
                }
                else
                {
                    Competition comp = RechercherCompetitionParId(id_competition);
                    PhaseCompetition phase = comp.Regles.RechercherPhaseDepuisId(id_phase, true);
                    if (phase != null) str = phase.NomPhase;
                    // Adds the matchday only for ranking phases with a journee above 0 and not for
                    // LIGUE_NBA_ID; for journee 5 the result is the phase name, two spaces, the
                    // JOURNEE text and 5.
                    if (phase is PhaseClassement && journee > 0 && id_competition != Competition.LIGUE_NBA_ID)
                    {
                        str += "  " + Localisation.GetStringFromResources("JOURNEE") + " " + journee;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + "> " + id_competition + "-" + id_phase + "-" + journee + " > " + MethodInfoHelper.GetCurrentMethod("RechercherPhaseFromChampionnat"));
            }
            return str;
        }

        public static string RechercherIconeTypeCompetition(int id_competition, int type_competition, int championnat_pays)
        {
            // Built next to the running assembly's folder, not the modding folder.
            string str = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/images/decor/games/";
            // Checks run in order: friendly first, then a positive country id (interclub), then
            // ids of 10000 or more (international), otherwise a championship.
            if (type_competition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE) str += "friendly.png";
            else if (championnat_pays > 0) str += "interclub.png";
            else if (id_competition >= 10000) str += "international.png";
            else str += "championship.png";
            return str;
        }

        public static void ViderLesAvancements()
        {
            Championnats_DAO.ViderLesAvancements();
        }

        public static void IncrementerLesCursusEnFinDeSaison()
        {
            List<CompetitionClub> toutesLesCompets = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false);
            for (int j = 0; j < toutesLesCompets.Count; j++)
            {
                // Only club competitions whose rules have AUnCursus are handled; each player with
                // stats in one gets one more year there.
                if (toutesLesCompets[j].Regles.AUnCursus)
                {
                    List<int> listeDeJoueursQuiFontLaSaison = Statistiques_DAO.RechercherTousLesJoueursQuiOntDesStatsDansLaCompetition(toutesLesCompets[j].Id);
                    for (int i = 0; i < listeDeJoueursQuiFontLaSaison.Count; i++)
                    {
                        Joueur joueur = Joueurs_SVC.RechercherJoueurParId(listeDeJoueursQuiFontLaSaison[i]);

                        // When the years done after the increase reach NombreAnneesMaxCursus the
                        // cursus is closed; with a maximum of 3, a player moving from year 2 to 3
                        // is ended this season.
                        if (Cursus_SVC.AugmenterLeCursusDUnJoueur(joueur, toutesLesCompets[j].Id).AnneesEffectuees >= toutesLesCompets[j].Regles.NombreAnneesMaxCursus)
                            Cursus_SVC.FinDeCursusDUnJoueur(joueur, toutesLesCompets[j].Id);
                    }
                }
            }
        }
    }
}
