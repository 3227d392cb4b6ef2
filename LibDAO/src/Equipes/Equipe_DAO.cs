/*
 * Reads and updates team records: the current streak from DYN_stat_complementaire, and the home
 * and away colors and logo abbreviations from DYN_equipe. Each method fetches the current
 * connection, runs one parameterized command and closes the connection only when the returned flag
 * says so. It logs any exception through Monitoring and returns the default it started with
 * instead of rethrowing. The color list has a fixed order, home then away, shared by the read and
 * the update.
 */
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using LibBDD;
using System.Data.SQLite;

namespace LibDAO.Equipes
{
    /// <summary>
    /// Static access to team data with no state; nomClasse only prefixes the method label in
    /// monitoring logs.
    /// </summary>
    public class Equipe_DAO
    {
        private const string nomClasse = "Equipe_DAO";

        /// <summary>
        /// Récupération de la série en cours d'une équipe dans une compétition
        /// </summary>
        /// <returns>Série en-cours</returns>
        public static int SerieEnCours(int id_champ, int id_eq, byte type_competition, int pays_id)
        {
            // Zero is returned both for a team with no matching row and for any failure.
            int serie = 0;

            try
            {
                DatabaseInfos SQLiteConnect = Connexion_Bdd.getCurrentSQLiteConnection();

                // Only the team and championship ids filter the query; when several rows match,
                // ExecuteScalar returns the serie of the first one.
                using (SQLiteCommand command = new SQLiteCommand(
                    " SELECT serie" +
                    " FROM DYN_stat_complementaire" +
                    " WHERE id_equipe =  @id_equipe" +
                    " AND id_championnat = @id_championnat"
                    , SQLiteConnect.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_eq });
                    command.Parameters.Add(new SQLiteParameter("@id_championnat", System.Data.DbType.Int32) { Value = id_champ });
                    // ExecuteScalar gives null when no row matches, and Convert.ToInt16 turns null
                    // into 0. A NULL column value, or a value outside -32768 to 32767, throws
                    // instead; the error is logged and serie stays 0.
                    serie = Convert.ToInt16(command.ExecuteScalar());
                }
                if (SQLiteConnect.Item2 == true)
                    SQLiteConnect.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethodeCourante = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SerieEnCours").ToString();
                Monitoring.Exception(e, nomMethodeCourante);
            }

            return serie;
        }

        /// <summary>
        /// Méthode permettant de récupérer les couleurs de l'équipe en-base.
        /// </summary>
        /// <param name="idEquipe">Id de l'équipe</param>
        /// <returns>Liste de couleurs</returns>
        public static List<int> RechercherCouleursEquipe(int idEquipe)
        {
            // Home is at index 0 and away at index 1, the order ModifierLesCouleursEquipe reads
            // back.
            List<int> listeCouleurs = new List<int>();
            try
            {
                DatabaseInfos SQLiteConnect = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand(
                    " SELECT couleur_home, couleur_away" +
                    " FROM DYN_equipe" +
                    " WHERE id_equipe =  @id_equipe"
                    , SQLiteConnect.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = idEquipe });
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // Read is not checked. With no matching team, the column reads fail, the
                        // error is logged and an empty list is returned; if only the away
                        // conversion fails, the list holds just the home color.
                        reader.Read();
                        listeCouleurs.Add(Convert.ToInt32(reader["couleur_home"]));
                        listeCouleurs.Add(Convert.ToInt32(reader["couleur_away"]));
                        reader.Close();
                    }
                }
                if (SQLiteConnect.Item2 == true)
                    SQLiteConnect.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethodeCourante = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherCouleursEquipe").ToString();
                Monitoring.Exception(e, nomMethodeCourante);
            }

            return listeCouleurs;
        }        

		/// <summary>
		/// Méthode permettant de récupérer les ids et les abréviations de toutes les équipes en-base.
		/// </summary>
		/// <returns>ids et les abréviations de toutes les équipes en-base</returns>
		public static Dictionary<int, string> RechercherTousLesIdEtAbreviationEquipe()
        {
            Dictionary<int, string> listeIdEtAbreviation = new Dictionary<int, string>();
            try
            {
                DatabaseInfos SQLiteConnect = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand(
                    " SELECT id_equipe, nom_court_equipe, abrev_logo" +
                    " FROM DYN_equipe"
                    , SQLiteConnect.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // The indexer, unlike Add, overwrites a repeated id instead of throwing,
                        // so the last row read for an id wins.
                        while (reader.Read())
                        {
                            // Keys are team ids and values are the abrev_logo text.
                            listeIdEtAbreviation[Convert.ToInt32(reader["id_equipe"])] = Convert.ToString(reader["abrev_logo"]);
                        }
                        reader.Close();
                    }
                }
                if (SQLiteConnect.Item2 == true)
                    SQLiteConnect.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethodeCourante = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesIdEtAbreviationEquipe").ToString();
                Monitoring.Exception(e, nomMethodeCourante);
            }

            return listeIdEtAbreviation;
        }

        /// <summary>
        /// Méthode permettant de récupérer l'abréviation en-base de l'équipe selon son ID.
        /// </summary>
        /// <param name="idEquipe">id de l'équipe</param>
        /// <returns>Une string représentant l'abréviation de l'équipe</returns>
        public static string RechercherAbreviationEquipeParID(int idEquipe)
        {
            // Null only when the query throws; for an unknown id, ExecuteScalar returns null and
            // Convert.ToString turns it into an empty string.
            string abrevEquipe = null;
            try
            {
                DatabaseInfos SQLiteConnect = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand(
                    " SELECT abrev_logo" +
                    " FROM DYN_equipe WHERE id_equipe=@id_equipe"
                    , SQLiteConnect.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = idEquipe });
                    abrevEquipe = Convert.ToString(command.ExecuteScalar());
                }
                if (SQLiteConnect.Item2 == true)
                    SQLiteConnect.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethodeCourante = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherAbreviationEquipeParID").ToString();
                Monitoring.Exception(e, nomMethodeCourante);
            }

            return abrevEquipe;
        }

        /// <summary>
        /// Méthode permettant de modifier les couleurs de l'équipe en-base.
        /// </summary>
        /// <param name="idEquipe">id de l'équipe</param>
        /// <param name="listeCouleurs">liste de couleurs à modifier</param>
        public static void ModifierLesCouleursEquipe(int idEquipe, List<int> listeCouleurs)
        {
            // The list must hold at least two colors, home first and away second, matching
            // RechercherCouleursEquipe. With fewer, indexing throws, the error is logged and no
            // update runs; an unknown team id updates no row.
            try
            {
                DatabaseInfos SQLiteConnect = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand(
                    "UPDATE DYN_equipe SET couleur_home = @couleur_home"
                          + ", couleur_away = @couleur_away"
                          + " WHERE id_equipe = @id_equipe"
                    , SQLiteConnect.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@couleur_home", System.Data.DbType.Int32) { Value = listeCouleurs[0] });
                    command.Parameters.Add(new SQLiteParameter("@couleur_away", System.Data.DbType.Int32) { Value = listeCouleurs[1] });
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = idEquipe });
                    command.ExecuteNonQuery();
                }
                if (SQLiteConnect.Item2 == true)
                    SQLiteConnect.Item1.Close();
            }
            catch (Exception e)
            {
                string nomMethodeCourante = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierLesCouleursEquipe").ToString();
                Monitoring.Exception(e, nomMethodeCourante);
            }
        }
    }
}
