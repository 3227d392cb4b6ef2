/*
 * Reads match results from DYN_resultat and inserts new ones, through the shared SQLite connection
 * returned by Connexion_Bdd. Reads come in three shapes: the two scores of one match as an int
 * array, a full ResultatMatch for one match or for a list of calendar matches, and the number of
 * result rows stored for a match. Each method closes the connection afterwards only when the flag
 * returned with it is set. It logs any exception through Monitoring.Exception and returns its
 * default value (zeros, null, an empty list or 0) instead of throwing.
 */
using System;
using System.Collections.Generic;
using LibBDD;
using LibMETIER.Matchs;
using LibMETIER.Calendrier;
using System.Data.SQLite;
using System.Data;
using LibTRANSVERSE.Helper;

namespace LibDAO.Matchs
{
    /// <summary>
    /// Cette classe g#x00E8;re tous les #x00E9;changes de donn#x00E9;es (SELECT, UPDATE, INSERT INTO et DELETE) concernant les matchs entre l'application et la base de donn#x00E9;es.
    /// </summary>
    public class Matchs_DAO
    {
        private const string nomClasse = "Matchs_DAO";

        /// <summary>
        /// Recherche le r#x00E9;sultat d'un match (ce r#x00E9;sultat n'inclut pas la chronologie des sc#x00E8;lles)
        /// </summary>
        /// <param name="_id_match">le match que l'on souhaite conna#x00EE;tre</param>
        /// <returns>un tableau int[], o#x00F9; [0] repr#x00E9;sente le score de l'#x00E9;quipe leadeur et [1] le score de l'#x00E9;quipe outsider</returns>
        public static int[] RechercherResultatMatch(int _id_match)
        {
            // The log label is built before the try so the catch block can use it; the other
            // methods build it inside their catch.
            string dbInfos = "Matchs_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherResultatMatch").ToString();

            // Both entries start at 0, so a match with no result row comes back as {0, 0}, the
            // same value as a 0–0 score.
            int[] resultat = new int[2];
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    using (SQLiteCommand selectStatement = new SQLiteCommand("SELECT * FROM DYN_resultat WHERE id_match = @id", di.Item1))
                    {
                        selectStatement.Prepare();
                        selectStatement.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = _id_match });

                        // Execution de la requete SQL
                        using (SQLiteDataReader lecteur = selectStatement.ExecuteReader())
                        {
                            while (lecteur.Read())
                            {
                                // When several rows share the id, each one overwrites the previous
                                // values and the last row read wins. Example: home_score 3 and
                                // away_score 1 give {3, 1}.
                                resultat[0] = Convert.ToInt32(lecteur["home_score"]);
                                resultat[1] = Convert.ToInt32(lecteur["away_score"]);
                            }
                            lecteur.Close();
                        }
                    }
                    // Placed inside the try, so the close runs only when the query succeeded.
                    if (di.Item2)
                        di.Item1.Close();
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, dbInfos);
            }
            return resultat;
        }

        /// <summary>
        /// Recherche le r#x00E9;sultat d'un match (ce r#x00E9;sultat inclut les minutes des buteurs)
        /// </summary>
        /// <param name="_id_match">le match que l'on souhaite conna#x00EE;tre</param>
        /// <returns>le <see cref="ResultatMatch"/> du match</returns>
        public static ResultatMatch RechercherResultatCompletMatch(int _id_match)
        {
            // Stays null when the match has no result row, so callers must test for null before
            // using it.
            ResultatMatch resultat = null;
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    using (SQLiteCommand selectStatement = new SQLiteCommand("SELECT * FROM DYN_resultat WHERE id_match = @id", di.Item1))
                    {
                        selectStatement.Prepare();
                        selectStatement.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = _id_match });

                        // Execution de la requete SQL
                        using (SQLiteDataReader lecteur = selectStatement.ExecuteReader())
                        {
                            while (lecteur.Read())
                            {
                                // If several rows match, only the last one read is kept.
                                resultat = new ResultatMatch(lecteur);
                            }
                            lecteur.Close();
                        }
                    }
                    #endregion
                }
                if (di.Item2)
                    di.Item1.Close();
            }
            catch (Exception ex)
            {
                string dbInfos = "Matchs_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherResultatCompletMatch").ToString();
                Monitoring.Exception(ex, dbInfos);
            }
            return resultat;
        }

        /// <summary>
        /// Recherche le r#x00E9;sultat complet d'une liste de match
        /// </summary>
        /// <param name="matchs">liste des match que l'on souhaite conna#x00EE;tre</param>
        /// <returns>liste des <see cref="ResultatMatch"/> du match</returns>
        public static List<ResultatMatch> RechercherResultatCompletMatchs(List<CalendrierMatch> matchs)
        {
            List<ResultatMatch> resultats = new List<ResultatMatch>();
            try
            {
                // Connexion a la BDD
                if (matchs.Count > 0)
                {
                    DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                    {
                        string idmatchs = string.Empty;
                        // Builds a comma-separated id list for the IN clause: matches 12, 15 and
                        // 20 give "12,15,20". The comma is written before every id except the
                        // first.
                        for (int i = 0; i < matchs.Count; i++)
                        {
                            if (i > 0)
                                idmatchs += ",";
                            idmatchs += matchs[i].IdMatch;
                        }

                        #region Initiation de la requete SQL
                        using (SQLiteCommand selectStatement = new SQLiteCommand("SELECT * FROM DYN_resultat WHERE id_match IN (" + idmatchs + ")", di.Item1))
                        {
                            selectStatement.Prepare();

                            // Execution de la requete SQL
                            using (SQLiteDataReader lecteur = selectStatement.ExecuteReader())
                            {
                                while (lecteur.Read())
                                {
                                    // One ResultatMatch per row found. Matches without a result
                                    // are simply absent, and the order follows what SQLite returns
                                    // rather than the order of the input list.
                                    resultats.Add(new ResultatMatch(lecteur));
                                }
                                lecteur.Close();
                            }
                        }
                        #endregion
                    }
                    if (di.Item2)
                        di.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string dbInfos = "Matchs_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherResultatCompletMatchs").ToString();
                Monitoring.Exception(ex, dbInfos);
            }
            return resultats;
        }

        /// <summary>
        /// Compte le nombre de r#x00E9;sultat pour un match donn#x00E9;
        /// </summary>
        public static int RechercherCountResultat(int id_match)
        {
            int count = 0;
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    // COUNT(*) always yields exactly one row, so ExecuteScalar returns 0 rather
                    // than null when the match has no result.
                    using (SQLiteCommand selectStatement = new SQLiteCommand("SELECT COUNT(*) FROM DYN_resultat WHERE id_match = @id", di.Item1))
                    {
                        selectStatement.Prepare();
                        selectStatement.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_match });

                        // Execution de la requete SQL
                        count = Convert.ToInt32(selectStatement.ExecuteScalar());
                    }
                    #endregion
                }
                if (di.Item2)
                    di.Item1.Close();
            }
            catch (Exception ex)
            {
                string dbInfos = "Matchs_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherCountResultat").ToString();
                Monitoring.Exception(ex, dbInfos);
            }
            return count;
        }

        /// <summary>
        /// Permet d'ins#x00E9;rer un r#x00E9;sultat
        /// </summary>
        public static void InsererResultat(ResultatMatch rm)
        {
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    using (SQLiteCommand selectStatement = new SQLiteCommand("INSERT INTO DYN_resultat (id_match, home_score, away_score, homme_match, avance_max_home, avance_max_away, score_qt)  VALUES(@id, @score1, @score2, @homme, @avanceHome, @avanceAway, @score_qt)", di.Item1))
                    {
                        selectStatement.Prepare();
                        selectStatement.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = rm.IdMatch });
                        // Convert.ToInt16 throws OverflowException for scores outside −32768 to
                        // 32767; the catch below logs it and no row is inserted.
                        selectStatement.Parameters.Add(new SQLiteParameter("@score1", DbType.Int16) { Value = Convert.ToInt16(rm.ScoreHome) });
                        selectStatement.Parameters.Add(new SQLiteParameter("@score2", DbType.Int16) { Value = Convert.ToInt16(rm.ScoreAway) });
                        selectStatement.Parameters.Add(new SQLiteParameter("@homme", DbType.Int32) { Value = rm.HommeDuMatch });
                        // The maximum leads are bound as 16-bit values like the scores.
                        selectStatement.Parameters.Add(new SQLiteParameter("@avanceHome", DbType.Int16) { Value = rm.AvanceMaxHome });
                        selectStatement.Parameters.Add(new SQLiteParameter("@avanceAway", DbType.Int16) { Value = rm.AvanceMaxAway });
                        // The per-quarter scores are stored in a single text column, in the string
                        // form that ScoreParQTStr provides.
                        selectStatement.Parameters.Add(new SQLiteParameter("@score_qt", DbType.String) { Value = rm.ScoreParQTStr });

                        // Nothing here checks for an existing row first; RechercherCountResultat
                        // gives the number of rows already stored for a match id.
                        selectStatement.ExecuteNonQuery();
                    }
                    #endregion
                }
                if (di.Item2)
                    di.Item1.Close();
            }
            catch (Exception ex)
            {
                string dbInfos = "Matchs_DAO > " + MethodInfoHelper.GetCurrentMethod("InsererResultat").ToString();
                Monitoring.Exception(ex, dbInfos);
            }
        }
    }
}
