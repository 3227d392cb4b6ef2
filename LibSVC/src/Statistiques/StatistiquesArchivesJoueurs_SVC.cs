/*
 * Serves archived player statistics. Most methods forward directly to
 * StatistiquesArchivesJoueurs_DAO, and two compute a result.
 * RechercherEvaluationDuJoueurParAnneeEtCompetition averages the evaluation over the archived rows
 * and adds up their matches. CalculerLesStatistiquesAArchiver takes a player's dated stat entries
 * up to a cutoff and groups them by team, competition, competition type and phase. It folds each
 * group into one StatistiquesArchivesJoueur and, outside club cups, one RecordsJoueur. It can then
 * merge those records with the ones stored through Records_Joueurs_SVC, and it persists rows and
 * records only when asked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibTRANSVERSE;
using LibMETIER.Statistiques;

namespace LibSVC.Statistiques
{
    public class StatistiquesArchivesJoueurs_SVC
    {
        /// <summary>
        /// Prefix for the location reported to Monitoring.Exception.
        /// </summary>
        private const string nomClasse = "StatistiquesArchivesJoueurs_SVC";

        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDuJoueur( int _idJoueur )
        {
            return LibDAO.Statistiques.StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDuJoueur( _idJoueur );
        }
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDesJoueurs( List<int> joueurs )
        {
            return LibDAO.Statistiques.StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDesJoueurs( joueurs );
        }
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDeLEquipe(int _idEquipe)
        {
            return LibDAO.Statistiques.StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDeLEquipe(_idEquipe);
        }
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDeLaCompetition(int _idCompetition)
        {
            return LibDAO.Statistiques.StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDeLaCompetition(_idCompetition);
        }
        public static bool EstCeQueLeJoueurADesStatistiquesArchivees( int id_joueur )
        {
            return LibDAO.Statistiques.StatistiquesArchivesJoueurs_DAO.EstCeQueLeJoueurADesStatistiquesArchivees( id_joueur );
        }
        /// <summary>
        /// Récupère la liste des statistiques archivées du joueur sur l'année donnée
        /// </summary>
        /// <param name="_idJoueur">l'id du joueur</param>
        /// <param name="annee">l'année</param>
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDuJoueurParAnnee(int _idJoueur, int annee)
        {
            // Same DAO method as RechercherLesStatsArchiveesDuJoueur, through its overload that
            // also takes the year.
            return LibDAO.Statistiques.StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDuJoueur(_idJoueur, annee);
        }
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDUneEquipeParAnneeEtCompetition( int id_equipe, int id_competition, int annee )
        {
            return LibDAO.Statistiques.StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDUneEquipeParAnneeEtCompetition( id_equipe, id_competition, annee );
        }
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesEquipeActuelParAnneeEtCompetition( LibMETIER.Equipes.Equipe e, int annee )
        {
            // The year is narrowed to short for the DAO call, so the value must fit in a short.
            return LibDAO.Statistiques.StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesEquipeJoueur( e, (short)annee );
        }
        public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDuJoueurParAnneeEtCompetition( int id_joueur, int id_competition, int annee )
        {
            return LibDAO.Statistiques.StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDuJoueurParAnneeEtCompetition( id_joueur, id_competition, annee );
        }
        /// <summary>
        /// The result is an unweighted mean of each row's EvaluationParMatchs, not weighted by
        /// matches. nb_matchs is added to, not reset. Example: rows (10, 2 matches) and (20, 8
        /// matches) return 15 and add 10 to nb_matchs. With no rows it returns 0 and leaves
        /// nb_matchs unchanged.
        /// </summary>
        public static double RechercherEvaluationDuJoueurParAnneeEtCompetition( int id_joueur, int id_competition, int annee, ref int nb_matchs )
        {
            var stats = LibDAO.Statistiques.StatistiquesArchivesJoueurs_DAO.RechercherLesStatsArchiveesDuJoueurParAnneeEtCompetition( id_joueur, id_competition, annee );

            double eval = 0;
            for ( int i = 0; i < stats.Count; i++ )
            {
                eval += stats[i].EvaluationParMatchs;
                nb_matchs += stats[i].NbMatchsJoues;
            }

            // Guards the division when no archived row exists.
            if ( stats.Count > 0 )
                eval /= stats.Count;

            return eval;
        }
        public static void InsererStatistiquesArchivesJoueurs( StatistiquesArchivesJoueur stat )
        {
            // The object returned by the DAO insert is disposed at once and nothing from it is
            // kept.
            var o = LibDAO.Statistiques.StatistiquesArchivesJoueurs_DAO.InsererStatistiquesArchivesJoueurs( stat );
            o.Dispose();
        }
        /// <summary>
        /// Méthode appellant la méthode du DAO et enregistrant les stats d'une saison passée dans la base d'archivage
        /// </summary>
        /// <param name="id_joueur">l'id du joueur</param>
        /// <param name="persist">Est-ce que l'on veut persister les stats en BDD</param>
        /// <returns>Archivage composé des stats archivées ainsi que des records archivés</returns>
        public static ArchivageStatistiques CalculerLesStatistiquesAArchiver( int id_joueur, bool persist, DateTime date_max, List<TupleStatsAndDatePlayer> _statsAUtiliser = null, bool merge_records = true, bool calculer_records = true )
        {
            // Returned even when an exception is caught, so the caller may receive a partly filled
            // result, and rows persisted before the failure remain.
            ArchivageStatistiques archivage = new ArchivageStatistiques();

            try
            {
                // A caller-supplied list skips the database query. Item1 is the stat entry, Item2
                // its date, and Item3 is passed on only to the record update.
                if ( _statsAUtiliser == null )
                    _statsAUtiliser = LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDUnJoueur( id_joueur );
                // The cutoff is inclusive: entries dated exactly date_max are archived.
                var stats_utiles = _statsAUtiliser.Where( u => u.Item2 <= date_max ).ToList();

                if ( stats_utiles.Count > 0 )
                {
                    // On recherche le nombre d'équipes différents que le joueur possède afin de faire les regroupements
                    var stats_par_equipe_group = stats_utiles.GroupBy( u => u.Item1.IdEquipe ).Select( grp => new { IdEquipe = grp.Key, Liste = grp.ToList() } ).ToList();

                    for ( int i = 0; i < stats_par_equipe_group.Count; i++ )
                    {
                        int id_equipe = stats_par_equipe_group[i].IdEquipe;

                        var stats_par_comp_group = stats_par_equipe_group[i].Liste.GroupBy( u => u.Item1.IdCompetition ).Select( grp => new { IdCompetition = grp.Key, Liste = grp.ToList() } ).ToList();

                        // The period is computed over all of the team's entries, across every
                        // competition, so every archived row for that team shares the same start
                        // and end dates. The group is never empty, so FirstOrDefault always
                        // returns a real date.
                        DateTime date_debut = stats_par_equipe_group[i].Liste.Select( u => u.Item2 ).OrderBy( u => u ).FirstOrDefault();
                        DateTime date_fin = stats_par_equipe_group[i].Liste.Select( u => u.Item2 ).OrderByDescending( u => u ).FirstOrDefault();

                        for ( int j = 0; j < stats_par_comp_group.Count; j++ )
                        {
                            int id_competition = stats_par_comp_group[j].IdCompetition;

                            var stats_par_type_comp_group = stats_par_comp_group[j].Liste.GroupBy( u => u.Item1.TypeCompetition ).Select( grp => new { TypeCompetition = grp.Key, Liste = grp.ToList() } ).ToList();

                            for ( int k = 0; k < stats_par_type_comp_group.Count; k++ )
                            {
                                byte type_competition = stats_par_type_comp_group[k].TypeCompetition;
                                // Entries with competition id 0 are not split by phase. They give
                                // a single row with phase 0 and never produce records.
                                if ( id_competition != 0 )
                                {
                                    var stats_par_phase_group = stats_par_type_comp_group[k].Liste.GroupBy( u => u.Item1.IdPhase ).Select( grp => new { Phase = grp.Key, Liste = grp.ToList() } ).ToList();

                                    for ( int l = 0; l < stats_par_phase_group.Count; l++ )
                                    {
                                        int phase = stats_par_phase_group[l].Phase;
                                        StatistiquesArchivesJoueur stats = new StatistiquesArchivesJoueur( id_joueur, id_equipe, id_competition, type_competition, phase );
                                        RecordsJoueur records = new RecordsJoueur( id_joueur, id_competition, phase );
                                        for ( int m = 0; m < stats_par_phase_group[l].Liste.Count; m++ )
                                        {
                                            stats.DateDebutPeriode = date_debut;
                                            stats.DateFinPeriode = date_fin;
                                            stats.AjouterStatistiques( stats_par_phase_group[l].Liste[m].Item1, stats_par_phase_group[l].Liste[m].Item2 );

                                            // Records are updated only when calculer_records is
                                            // set and the competition type is not COUPE_CLUB;
                                            // stats are accumulated in every case.
                                            if ( calculer_records && type_competition != (byte)TYPE_COMPETITION.COUPE_CLUB )
                                                records.UpdateUnRecord( stats_par_phase_group[l].Liste[m].Item1, stats_par_phase_group[l].Liste[m].Item2, stats_par_phase_group[l].Liste[m].Item3 );
                                        }
                                        // On ajoute que si les stats entrées ne soient pas d'une coupe
                                        if ( calculer_records && type_competition != (byte)TYPE_COMPETITION.COUPE_CLUB )
                                            archivage.Records.Add( records );
                                        // The stats row is added whether or not a record was kept
                                        // for this group.
                                        archivage.Stats.Add( stats );

                                        // On ne persist que si on doit
                                        if ( persist )
                                            InsererStatistiquesArchivesJoueurs( stats );
                                    }
                                }
                                else
                                {
                                    // One aggregate row per competition type for the id-0 entries,
                                    // with phase fixed at 0.
                                    StatistiquesArchivesJoueur stats = new StatistiquesArchivesJoueur( id_joueur, id_equipe, id_competition, type_competition, 0 );
                                    for ( int m = 0; m < stats_par_type_comp_group[k].Liste.Count; m++ )
                                    {
                                        stats.DateDebutPeriode = date_debut;
                                        stats.DateFinPeriode = date_fin;
                                        stats.AjouterStatistiques( stats_par_type_comp_group[k].Liste[m].Item1, stats_par_type_comp_group[k].Liste[m].Item2 );
                                    }
                                    archivage.Stats.Add( stats );
                                    // On ne persist que si on doit
                                    if ( persist )
                                        InsererStatistiquesArchivesJoueurs( stats );
                                }
                            }
                        }
                    }

                    // Runs only after every group has been built. When calculer_records is false
                    // the records list is empty, so nothing is merged or persisted.
                    if ( merge_records )
                    {
                        for(int i = 0; i<archivage.Records.Count; i ++)
                        {
                            // Looks up the stored records for the same player, competition and
                            // phase. RefreshHasBeenAdded and MergerLesRecords are then called with
                            // that result, in that order, before anything is persisted.
                            var record_existant = Records_Joueurs_SVC.RechercherLesRecordsDuJoueurDansLaCompetitionEnBase( archivage.Records[i].IdJoueur, archivage.Records[i].IdCompetition, archivage.Records[i].IdPhase );
                            archivage.Records[i].RefreshHasBeenAdded( record_existant );
                            archivage.Records[i].MergerLesRecords( record_existant, true );

                            // On ne persist que si on doit
                            if ( persist )
                                Records_Joueurs_SVC.PersisterRecords( archivage.Records[i] );
                        }
                    }
                }
            }
            catch ( Exception e )
            {
                LibTRANSVERSE.Helper.Monitoring.Exception( e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod( "CalculerLesStatistiquesAArchiver" ) );
            }

            return archivage;
        }
    }
}
