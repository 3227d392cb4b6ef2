/*
 * Service layer for player and team statistics. Most methods forward directly to the statistics or
 * calendar DAO. The average-stat methods load a set of matches, build per-row statistics through
 * GererRecompenses_DAO, and pass the rows to TrierParEquipe, which reduces them to one per-match
 * average per team. ArchiverToutesLesStatistiques reads every stored statistic row once and feeds
 * that same list to three archive passes: per player, per team and per competition. It then
 * deletes all live statistics. The methods with try/catch report failures to Monitoring and return
 * an empty list or null; the plain forwarding methods let DAO exceptions reach the caller.
 */
using LibMETIER.Calendrier;
using LibMETIER.Equipes;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace LibSVC.Statistiques
{
    public class Statistiques_SVC
    {
        private const string nomClasse = "Statistiques_SVC";

        public static List<TupleStatsAndDatePlayer> RechercherToutesLesStatistiquesDUnJoueur(int id_joueur)
        {
            return LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDUnJoueur(id_joueur);
        }

        public static bool EstCeQueLeJoueurADesStatistiques(int id_joueur)
        {
            return LibDAO.Statistiques.Statistiques_DAO.EstCeQueLeJoueurADesStatistiques(id_joueur);
        }

        public static List<StatistiquesJoueur> RechercherLesStatistiquesDesJoueursDUneEquipe(int _id_equipe, List<int> _listeJoueurs)
        {
            return LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDesJoueursDUneEquipe(_id_equipe, _listeJoueurs);
        }

        public static List<StatistiquesJoueur> RechercherLesStatistiquesDUnMatch(int id_match)
        {
            return LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDUnMatch(id_match);
        }

        public static List<StatistiquesJoueur> RechercherLesStatistiquesDesMatchs(List<int> ids_match)
        {
            return LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDesMatchs(ids_match);
        }

        public static StatistiquesJoueur RechercherLesStatistiquesDUnMatchPourUnJoueur(int id_match, int id_joueur)
        {
            return LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDUnMatchPourUnJoueur(id_match, id_joueur);
        }

        /// <summary>
        /// The player filter defaults to null and is handed unchanged to the championship query.
        /// </summary>
        public static List<StatistiquesJoueur> RechercherToutesLesStatistiquesDUneCompetition(int id_championnat, List<int> liste_joueurs_a_inclure = null)
        {
            return LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDUnChampionnat(id_championnat, liste_joueurs_a_inclure);
        }

        /// <summary>
        /// Unlike the competition variant below, this one resolves the match list through
        /// Calendrier_SVC from the whole CalendrierMatch rather than from an id. If loading the
        /// matches or building the rows throws, the caller gets an empty list.
        /// </summary>
        public static List<StatistiquesMoyennes> RechercherLesStatsdeLEquipe(CalendrierMatch cm)
        {
            List<StatistiquesMoyennes> r = new List<StatistiquesMoyennes>();
            try
            {
                List<CalendrierMatch> liste_matchs = Calendrier_SVC.RechercherMatchParChampionnat(cm);
                r = LibDAO.Statistiques.GererRecompenses_DAO.InitialisationListStatAvecToutesLesStats(liste_matchs);
                // TrierParEquipe catches its own errors, so a failure while averaging returns the
                // teams averaged so far instead of reaching the catch here.
                r = TrierParEquipe(r);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Statistiques_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

            return r;
        }

        public static List<StatistiquesMoyennes> RechercherLesStatsdeLaCompetition(int id_competition)
        {
            List<StatistiquesMoyennes> r = new List<StatistiquesMoyennes>();
            try
            {
                List<CalendrierMatch> liste_matchs = LibDAO.Calendriers.Calendrier_DAO.RechercherMatchParChampionnat(id_competition);
                r = LibDAO.Statistiques.GererRecompenses_DAO.InitialisationListStatAvecToutesLesStats(liste_matchs);
                r = TrierParEquipe(r);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Statistiques_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

            return r;
        }

        /// <summary>
        /// Returns null, not an empty object, when the DAO call throws, so callers must check for
        /// null.
        /// </summary>
        public static StatistiquesEquipe RechercherLesStatsdeLEquipePourUnMatch(int id_match, int id_equipe)
        {
            StatistiquesEquipe r = null;
            try
            {
                r = LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatsdeLEquipePourUnMatch(id_match, id_equipe);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Statistiques_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

            return r;
        }

        public static StatistiquesJoueur RechercherStatistiquesJoueurMatch(int id_joueur, int id_match)
        {
            return LibDAO.Statistiques.Statistiques_DAO.RechercherStatistiquesJoueurMatch(id_joueur, id_match);
        }

        public static List<StatistiquesJoueur> RechercherStatistiquesEquipeMatch(int id_equipe, int id_match)
        {
            return LibDAO.Statistiques.Statistiques_DAO.RechercherStatistiquesEquipeMatch(id_equipe, id_match);
        }

        public static List<TupleStatJoueurDouble> RechercherLesStatistiquesPointsAPartirDeLaComposition(List<CompositionEquipe> list, int id_competition, Byte type_competition, int pays_id)
        {
            return LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesPointsAPartirDeLaComposition(list, id_competition, type_competition, pays_id);
        }

        public static List<TupleStatJoueurDouble> RechercherLesStatistiquesEvaluationAPartirDeLaComposition(List<CompositionEquipe> list, int id_competition, Byte type_competition, int pays_id)
        {
            return LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesEvaluationAPartirDeLaComposition(list, id_competition, type_competition, pays_id);
        }

        /// <summary>
        /// Divides the bench's total points in the competition by the team's number of matches
        /// played. For example, 120 points over 8 matches gives 15. When no match has been played,
        /// cpt is 0 and the undivided total is returned.
        /// </summary>
        public static double RechercherLeNombreDePointsInscritsParLeBancParMatch(int id_competition, int id_equipe)
        {
            double r = LibDAO.Statistiques.Statistiques_DAO.RechercherLeNombreDePointsMarquesParLeBanc(id_competition, id_equipe);
            int cpt = LibDAO.Calendriers.Calendrier_DAO.RechercherLeNombreDeMatchsJouesParLEquipe(id_competition, id_equipe);
            if (cpt > 0)
                r /= cpt;
            return r;
        }

        /// <summary>
        /// Writes the team and match ids onto the caller's stats object before the DAO insert, so
        /// that object is changed by the call. A null stats throws here, before anything is sent to
        /// the DAO.
        /// </summary>
        public static void AjouterStatistiqueJoueur(StatistiquesJoueur stats, int match_id, int id_joueur, int id_equipe, int id_championnat, byte type_competition, int pays_id, byte cinq_majeur, int id_phase, bool save_changes)
        {
            stats.IdEquipe = id_equipe;
            stats.IdMatch = match_id;
            new LibDAO.Statistiques.Statistiques_DAO().AjouterStatistiqueJoueur(stats, match_id, id_joueur, id_equipe, id_championnat, type_competition, pays_id, cinq_majeur, id_phase, save_changes);
        }

        /// <summary>
        /// Runs in a fixed order: player archives, team records, competition records, then
        /// deletion. Each phase restarts the stopwatch, so every console line times only its own
        /// phase, and the final one covers just the deletion.
        /// </summary>
        public static void ArchiverToutesLesStatistiques()
        {
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();

                // All three passes read from this single in-memory snapshot, so the database is
                // queried for statistics only once.
                List<TupleStatsAndDatePlayer> liste_stats_and_date_joueur = LibDAO.Statistiques.Statistiques_DAO.RechercherToutesLesStatistiques();
                // Groups the rows by player id, so each player's archive call receives all of that
                // player's rows together. DateTime.MaxValue and the three true flags are passed as
                // they stand for every player.
                var lien_joueur_stat = liste_stats_and_date_joueur.GroupBy(u => u.Item1.IdJoueur).Select(grp => new { IdJoueur = grp.Key, Liste = grp.ToList() }).ToList();

                for (int i = 0; i < lien_joueur_stat.Count; ++i)
                    StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(lien_joueur_stat[i].IdJoueur, true, DateTime.MaxValue, lien_joueur_stat[i].Liste, true, true);

                sw.Stop();
                Console.WriteLine("Temps archiver les stats des joueurs : " + sw.Elapsed.TotalMilliseconds + "ms");
                sw.Reset();
                sw.Start();

                // Existing per-match team records, keyed by team id and loaded once for the whole
                // loop.
                var liste_record_equipe = LibDAO.Statistiques.Records_Equipes_DAO.RechercherLesRecordsSurUnMatchParEquipe();
                // Only rows with a positive competition id and a competition type other than
                // NATIONAL count toward team records. The grouping is by team across all such
                // competitions.
                var lien_equipe_stats = liste_stats_and_date_joueur.Where(u => u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != (byte)Competition_TYPE.NATIONAL).GroupBy(u => u.Item1.IdEquipe).Select(u => new { IdEquipe = u.Key, Liste = u.ToList() }).ToList();
                for (int i = 0; i < lien_equipe_stats.Count; ++i)
                    Records_Equipes_SVC.ArchiverLesRecordsSurUnMatchDeLaSaisonEnCours(lien_equipe_stats[i].IdEquipe, lien_equipe_stats[i].Liste, liste_record_equipe.ContainsKey(lien_equipe_stats[i].IdEquipe) ? liste_record_equipe[lien_equipe_stats[i].IdEquipe] : new List<StatistiquesRecordJoueur>());

                sw.Stop();
                Console.WriteLine("Temps archiver les stats des équipes : " + sw.Elapsed.TotalMilliseconds + "ms");
                sw.Reset();
                sw.Start();

                // Existing per-match competition records, keyed by competition id.
                var liste_record_competition = LibDAO.Statistiques.Records_Competitions_DAO.RechercherLesRecordsSurUnMatchParCompetition();
                // The same filter as the team pass, but grouped by competition id, so each
                // competition's archive call receives every qualifying row from that competition.
                var lien_competition_stats = liste_stats_and_date_joueur.Where(u => u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != (byte)Competition_TYPE.NATIONAL).GroupBy(u => u.Item1.IdCompetition).Select(u => new { IdCompetition = u.Key, Liste = u.ToList() }).ToList();
                for (int i = 0; i < lien_competition_stats.Count; ++i)
                    Records_Competitions_SVC.ArchiverLesRecordsSurUnMatchDeLaSaisonEnCours(lien_competition_stats[i].IdCompetition, lien_competition_stats[i].Liste, liste_record_competition.ContainsKey(lien_competition_stats[i].IdCompetition) ? liste_record_competition[lien_competition_stats[i].IdCompetition] : new List<StatistiquesRecordJoueur>());

                sw.Stop();
                Console.WriteLine("Temps archiver les stats des compétitions : " + sw.Elapsed.TotalMilliseconds + "ms");
                sw.Reset();
                sw.Start();
                
                SupprimerToutesLesStatistiques();
                
                sw.Stop();
                Console.WriteLine("Temps archiver les stats : " + sw.Elapsed.TotalMilliseconds + "ms");
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Statistiques_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                // The live statistics are deleted only after the three passes above have run, so
                // an archive that throws leaves them in place.
            }
        }

        public static void SupprimerToutesLesStatistiques()
        {
            LibDAO.Statistiques.Statistiques_DAO.SupprimerToutesLesStatistiques();
        }

        /// <summary>
        /// Produces one StatistiquesMoyennes per distinct Id_equipe. Each team's rows are grouped
        /// by Match_id, every row is summed into a single accumulator, and the sum is divided by
        /// the number of distinct matches. For example, a team with 15 rows spread over 3 matches
        /// gets the sum of those 15 rows divided by 3, a per-match average rather than a per-row
        /// one. An empty input yields an empty list.
        /// </summary>
        public static List<StatistiquesMoyennes> TrierParEquipe(List<StatistiquesMoyennes> stats)
        {
            List<StatistiquesMoyennes> r = new List<StatistiquesMoyennes>();
            try
            {
                // Team order in the result follows the first appearance of each team in the input,
                // as GroupBy keeps encounter order.
                var stats_par_equipe = stats.GroupBy(u => u.Id_equipe).Select(grp => new { IdEquipe = grp.Key, Liste = grp.ToList() }).ToList();
                for (int i = 0; i < stats_par_equipe.Count; ++i)
                {
                    // The match grouping decides the divisor and the order in which rows are
                    // added; rows from the same match are all summed before division.
                    var liste_match_par_equipe = stats_par_equipe[i].Liste.GroupBy(u => u.Match_id).Select(grp => new { IdMatch = grp.Key, Liste = grp.ToList() }).ToList();
                    StatistiquesMoyennes tmp = new StatistiquesMoyennes();
                    tmp.Id_equipe = stats_par_equipe[i].IdEquipe;
                    for (int match = 0; match < liste_match_par_equipe.Count; ++match)
                        for (int x = 0; x < liste_match_par_equipe[match].Liste.Count; ++x)
                            tmp.AjouterStatistiques(liste_match_par_equipe[match].Liste[x], false);

                    // Never zero, because each team group holds at least one row and therefore at
                    // least one match.
                    tmp.Diviser(liste_match_par_equipe.Count);
                    r.Add(tmp);
                }
            }
            catch (Exception e)
            {
                // On an error mid-loop, the teams completed before the failure are still returned
                // in r.
                Monitoring.Exception(e, "Statistiques_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

            return r;
        }
    }
}
