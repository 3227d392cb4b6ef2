/*
 * Keeps per-team complementary statistics, stored per team and championship, in step between the
 * table behind StatistiqueComplementaireEquipe_DAO and the StatsComplementaires lists of the
 * Equipe objects returned by Equipes_SVC. Each write goes through the DAO and the same object is
 * added to or updated in the team's in-memory list. AjouterVictoireALaSerie updates both winner
 * and loser, updating a stat that already exists or creating one with a third constructor value of
 * 1 for the winner and -1 for the loser. Several methods catch exceptions and only report them to
 * Monitoring, so their callers receive no failure signal.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER;
using LibMETIER.Statistiques;
using LibSVC.Equipes;
using LibDAO.Statistiques;
using LibTRANSVERSE;
using LibBDD;

namespace LibSVC.Statistiques
{
    public class StatistiqueComplementaireEquipe_SVC
    {
        /// <summary>
        /// Used as the prefix of the location passed to Monitoring.Exception in every catch block.
        /// </summary>
        private const string nomClasse = "StatistiqueComplementaireEquipe_SVC";
        /// <summary>
        /// Vider les statistiques complémentaires
        /// </summary>
        public static void ViderLesStatistiquesComplementaires()
        {
            try
            {
                // The table is emptied before any team is loaded, so if the team lookup throws,
                // the rows are gone but the in-memory lists keep their old entries; the catch only
                // logs.
                StatistiqueComplementaireEquipe_DAO.ViderLaTable();

                // Clearing each returned team's list brings the loaded Equipe objects in line with
                // the now empty table.
                List<LibMETIER.Equipes.Equipe> list = Equipes_SVC.RechercherToutesLesEquipes( 100, true, false );
                for ( int i = 0; i < list.Count; i++ )
                {
                    list[i].StatsComplementaires.Clear();
                }
            }
            catch ( Exception e )
            {
                LibTRANSVERSE.Helper.Monitoring.Exception( e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod( "ViderLesStatistiquesComplementaires" ) );
            }
        }
        /// <summary>
        /// Mettre à jour la stat
        /// </summary>
        public static void MAJStat(StatistiqueComplementaireEquipe stat)
        {
            StatistiqueComplementaireEquipe_DAO.MAJStat( stat );
        }

        public static void InsererToutesEquipeDeCalendrier(List<int> list, int id_championnat )
        {
            // The commit below sits after the try/catch, so it runs even when the loop stops on a
            // caught exception, and rows inserted before the failure are committed.
            SQLiteTransaction sql_transac = LibBDD.Connexion_Bdd.CommencerTransaction();

            try
            {
                for ( int i = 0; i < list.Count; i++ )
                {
                    // One stat per id in the list, with third value 0; a duplicate id in the list
                    // inserts a second row and adds a second entry to that team's list.
                    StatistiqueComplementaireEquipe stats = new StatistiqueComplementaireEquipe(list[i],id_championnat,0 );
                    StatistiqueComplementaireEquipe_DAO.InsererEquipe( stats );
                    // The in-memory add follows the DAO insert, so a failed insert leaves the
                    // team's list unchanged.
                    Equipes_SVC.RechercherEquipeParId( list[i] ).StatsComplementaires.Add( stats );
                }
                
            }
            catch ( Exception e )
            {
                LibTRANSVERSE.Helper.Monitoring.Exception( e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod( "InsererToutesEquipeDeCalendrier" ) );
            }

            LibBDD.Connexion_Bdd.CommiterTransaction( sql_transac );
        }

        /// <summary>
        /// Single-team form of the loop above, with no transaction and no catch, so DAO exceptions
        /// reach the caller.
        /// </summary>
        public static void InsererStatComplementaireEquipe(LibMETIER.Equipes.Equipe equipe, int id_championnat  )
        {
            StatistiqueComplementaireEquipe stats = new StatistiqueComplementaireEquipe( equipe.IdEquipe, id_championnat, 0 );
            StatistiqueComplementaireEquipe_DAO.InsererEquipe( stats );
            equipe.StatsComplementaires.Add( stats );
        }

        public static List<StatistiqueComplementaireEquipe> RecupererListStatComplementaire(int id_equipe )
        {
            return StatistiqueComplementaireEquipe_DAO.RecupererListStatComplementaire( id_equipe );
        }

        public static Dictionary<int, List<StatistiqueComplementaireEquipe>> RecupererListStatComplementaireParEquipe()
        {
            return StatistiqueComplementaireEquipe_DAO.RecupererListStatComplementaireParEquipe();
        }

        /// <summary>
        /// Ajouter victoire à une serie pour un championnat donné
        /// </summary>
        public static void AjouterVictoireALaSerie( int id_vic, int id_def, int id_championnat )
        {
            try
            {
                LibMETIER.Equipes.Equipe e_vic = Equipes_SVC.RechercherEquipeParId( id_vic );
                LibMETIER.Equipes.Equipe e_def = Equipes_SVC.RechercherEquipeParId( id_def );

                // A result of -1 means the team has no stat for this championship yet; otherwise
                // it is the position in StatsComplementaires that is persisted below.
                int index_vic = e_vic.RechercherStatParIdCompetition( id_championnat );
                if ( index_vic > -1 )
                {
                    // The Equipe method updates the stat in memory, then MAJStat writes the
                    // element at the index found just before.
                    e_vic.ajouterVictoireSerie( true, id_championnat );
                    StatistiqueComplementaireEquipe_DAO.MAJStat( e_vic.StatsComplementaires[index_vic] );
                }
                else
                {
                    // No existing stat: the winner's series starts at 1. It is added to the list
                    // before the insert, so if the insert throws, memory holds a stat the table
                    // lacks.
                    StatistiqueComplementaireEquipe stat = new StatistiqueComplementaireEquipe( id_vic, id_championnat, 1 );
                    e_vic.StatsComplementaires.Add( stat );
                    StatistiqueComplementaireEquipe_DAO.InsererEquipe( stat );
                }

                // The loser is handled only after the winner succeeds; an exception while updating
                // the winner leaves the loser untouched.
                int index_def = e_def.RechercherStatParIdCompetition( id_championnat );
                if ( index_def > -1 )
                {
                    e_def.ajouterVictoireSerie( false,id_championnat );
                    StatistiqueComplementaireEquipe_DAO.MAJStat( e_def.StatsComplementaires[index_def] );
                }
                else
                {
                    // A first loss starts the loser's series at -1.
                    StatistiqueComplementaireEquipe stat = new StatistiqueComplementaireEquipe( id_def, id_championnat, -1 );
                    e_def.StatsComplementaires.Add( stat );
                    StatistiqueComplementaireEquipe_DAO.InsererEquipe( stat );
                }
            }
            catch ( Exception e )
            {
                LibTRANSVERSE.Helper.Monitoring.Exception( e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod( "AjouterVictoireALaSerie" ) );
            }
            
        }
    }
}
