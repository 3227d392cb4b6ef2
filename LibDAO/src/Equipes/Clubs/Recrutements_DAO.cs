/*
 * Picks one player for recruitment from DYN_joueur by rank. It keeps rows with the requested sexe
 * and team_id 0, optionally of a given nationality, and without a contract accepted by both
 * parties. It then sorts them by moyenne, highest first, and returns the joueur_id at a zero-based
 * position. The two methods share this query and differ in one extra filter: a ceiling on years in
 * the NBA competition cursus, or a fixed statut. Both return 0 when no row sits at that position
 * or the query fails.
 */
using System;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Competitions;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibTRANSVERSE.Helper;

namespace LibDAO.Equipes.Clubs
{


    /// <summary> 
    /// Recherche des joueurs disponibles pour le recrutement
    /// </summary> 
    public class Recrutements_DAO
    {
        private const string nomClasse = "Recrutements_DAO";

        /// <summary>
        /// Concatenated into the SQL text as a literal rather than bound as a parameter.
        /// </summary>
        private const int ID_COMPETITION_NBA = Competition.LIGUE_NBA_ID;

        public static int RechercherJoueurPourLeRecrutementNonJouable(int id_equipe, byte sexe, int nat, int index, int nb_annees_nba)
        {
            int joueur_id = 0;

            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                string nationalite = "";
                // A nat of -1 or below leaves out the nationality filter. Otherwise a player
                // matches when either nationality column equals nat, and the single @nat parameter
                // fills both places.
                if (nat > -1)
                    nationalite = " AND (nationalite=@nat OR nationalite_bis=@nat) ";

                // The cursus subquery yields NULL for a player with no DYN_joueur_cursus row for
                // that competition. Because NULL <= n is not true, such players are left out
                // rather than counted as having zero years.
                using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_id " +
                            " FROM DYN_joueur " +
                            " WHERE sexe=@sexe" + nationalite +
                                "  AND team_id=0 " +
                                " AND (SELECT annees_effectuees FROM DYN_joueur_cursus WHERE id_competition=" + ID_COMPETITION_NBA + " AND id_joueur=joueur_id)<=@nb_annees_nba " +
                                " AND joueur_id NOT IN " +
                                    "(SELECT id_joueur FROM DYN_contrat WHERE accepte=" + (byte)Contrat.ACCEPTE.ACCEPTE_PAR_DEUX_PARTIES + ") " +
                                " ORDER BY moyenne DESC LIMIT @index,1", databaseInfos.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = sexe });
                    if (nat > -1)
                        command.Parameters.Add(new SQLiteParameter("@nat", DbType.Int32) { Value = nat });
                    command.Parameters.Add(new SQLiteParameter("@nb_annees_nba", DbType.Int32) { Value = nb_annees_nba });
                    // LIMIT @index,1 skips index rows and takes one, so index 0 gives the highest
                    // moyenne and index 2 the third. Past the end, ExecuteScalar returns null,
                    // which Convert.ToInt32 turns into 0.
                    command.Parameters.Add(new SQLiteParameter("@index", DbType.Int32) { Value = index });

                    joueur_id = Convert.ToInt32(command.ExecuteScalar());
                }

                // Fermeture de la connexion si elle n'est pas une connexion courante.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();
            }
            catch (Exception e)
            {

                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurPourLeRecrutementNonJouable"));
            }
            return joueur_id;
        }

        /// <summary>
        /// Same ranking and filters as the method above, except that the NBA-years condition is
        /// replaced by statut equal to JoueurBDD.STATUT.JOUEUR_LIGUE.
        /// </summary>
        public static int RechercherJeuneJoueurPourLeRecrutementNonJouable(int id_equipe, byte sexe, int nat, int index)
        {
            int joueur_id = 0;

            try
            {
                //Connexion à la base de données :
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                string nationalite = "";
                if (nat > -1)
                    nationalite = " AND (nationalite=@nat OR nationalite_bis=@nat) ";

                using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_id " +
                            " FROM DYN_joueur " +
                            " WHERE sexe=@sexe" + nationalite +
                                "  AND team_id=0 " +
                                " AND statut = " + (byte)JoueurBDD.STATUT.JOUEUR_LIGUE + " " +
                                " AND joueur_id NOT IN " +
                                    "(SELECT id_joueur FROM DYN_contrat WHERE accepte=" + (byte)Contrat.ACCEPTE.ACCEPTE_PAR_DEUX_PARTIES + ") " +
                                " ORDER BY moyenne DESC LIMIT @index,1", databaseInfos.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = sexe });
                    if (nat > -1)
                        command.Parameters.Add(new SQLiteParameter("@nat", DbType.Int32) { Value = nat });
                    // With no nb_annees_nba condition, only sexe, optional nat and index are
                    // bound, and @index keeps the same offset meaning: 0 returns the best moyenne.
                    command.Parameters.Add(new SQLiteParameter("@index", DbType.Int32) { Value = index });

                    joueur_id = Convert.ToInt32(command.ExecuteScalar());
                }

                // Fermeture de la connexion si elle n'est pas une connexion courante.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();
            }
            catch (Exception e)
            {

                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJeuneJoueurPourLeRecrutementNonJouable"));
            }
            return joueur_id;
        }
    }
}
