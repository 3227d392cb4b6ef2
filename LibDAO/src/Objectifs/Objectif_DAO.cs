/*
 * Reads and writes rows of the DYN_objectif table, which are keyed by a team id (id_equipe) and a
 * championship id (id_championnat), and reads the STA_competition_objectifs rows of one
 * competition. Each method fetches the connection from Connexion_Bdd.getCurrentSQLiteConnection,
 * runs one parameterised command, and maps any rows into Objectif or ObjectifCompetition through
 * their reader constructors. The read, update and insert methods then close that connection only
 * when Item2 of the returned DatabaseInfos is true. Failures are never rethrown: each catch hands
 * the exception to Monitoring.Exception with an "Objectif_DAO > method" label, and the caller gets
 * the default result instead. RechercheExistanceObjetObjectif reports whether a (team,
 * championship) pair already has a row. UpdateUnObjectif matches rows on that same pair, and
 * InsererUnObjectif writes a new row for it without checking.
 */
#region using

using LibBDD;
using LibMETIER.Competitions.Regles;
using LibMETIER.Objectifs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

#endregion

namespace LibDAO.Objectifs
{
    /// <summary>
    /// Has only static methods and no fields besides a constant, so calls share no in-memory state
    /// and each one builds its own command.
    /// </summary>
    public class Objectif_DAO
    {
        #region variables

        private const string nomClasse = "Objectif_DAO";
        #endregion

        #region RechercheTousLesObjectifsByEquipe

        /// <summary>
        /// Retourne la liste des objectifs associés à une équipe 
        /// </summary>
        /// <param name="id_eq"></param>
        /// <returns></returns>
        public static List<Objectif> RechercheTousLesObjectifsByEquipe(int id_eq)
        {
            // Created before the try so that a failure still returns a list. It is empty when the
            // query fails before the first row, or holds the rows already mapped when a later row
            // fails.
            List<Objectif> retour = new List<Objectif>();
            try
            {
                // Item1 is the connection the command runs on. Item2 decides, once the command has
                // finished, whether this method closes that connection.
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                // The team id is bound as a parameter, not spliced into the SQL text. There is no
                // ORDER BY, so the list comes back in whatever order SQLite returns the rows.
                using (SQLiteCommand oCmd = new SQLiteCommand(" SELECT * FROM DYN_objectif " +
                                                              " WHERE id_equipe = @id_equipe ", info.Item1))
                {
                    oCmd.Prepare();
                    oCmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_eq });

                    using (SQLiteDataReader oReader = oCmd.ExecuteReader())
                    {
                        while (oReader.Read())
                        {
                            // Each row becomes one Objectif through its reader constructor.
                            // Because the query uses SELECT *, a change to the DYN_objectif
                            // columns also affects that constructor.
                            retour.Add(new Objectif(oReader));
                        }

                        oReader.Close();
                    }
                }

                // This close is skipped when the command throws, because control jumps to the
                // catch. In that case the connection is left as it was.
                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                // The exception is logged, not rethrown. Callers therefore see an empty list both
                // for a team with no objectives and for a failed query.
                Monitoring.Exception(e, "Objectif_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercheTousLesObjectifsByEquipe"));
            }
            return retour;
        }

        #endregion

        #region RechercheObjectifByIdEquipeChamp

        /// <summary>
        /// Retourne un objectif 
        /// </summary>
        /// <param name="id_eq"></param>
        /// <param name="id_champ"></param>
        /// <returns></returns>
        public static Objectif RechercheObjectifByIdEquipeChamp(int id_eq, int id_champ)
        {
            // Stays null when no row matches the pair or the query throws, so callers must test
            // for null before using the result.
            Objectif retour = null;
            try
            {
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                // Both keys are needed because one team can have rows in several championships;
                // RechercheTousLesObjectifsByEquipe returns all of them.
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT * FROM DYN_objectif " +
                                                                    "WHERE id_equipe = @id_equipe " +
                                                                    "AND id_championnat = @id_championnat ", info.Item1))
                {
                    oCmd.Prepare();
                    oCmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_eq });
                    oCmd.Parameters.Add(new SQLiteParameter("@id_championnat", DbType.Int32) { Value = id_champ });

                    using (SQLiteDataReader oReader = oCmd.ExecuteReader())
                    {
                        while (oReader.Read())
                        {
                            // Each row read overwrites the previous result. If several rows shared
                            // the same team and championship, the last one read would be returned.
                            retour = new Objectif(oReader);
                        }

                        oReader.Close();
                    }
                }

                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Objectif_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercheObjectifByIdEquipeChamp"));
            }
            return retour;
        }


        #endregion

        #region RechercheExistanceObjetObjectif
        /// <summary>
        /// Retourne vrai ou faux si un objectif a été défini dans une compétition
        /// </summary>
        /// <param name="id_champ"></param>
        /// <param name="id_eq"></param>
        /// <returns></returns>
        public static bool RechercheExistanceObjetObjectif(int id_champ, int id_eq)
        {
            // Also stays false when the count query throws, so a failure reads the same as "no
            // objective defined".
            bool retour = false;
            try
            {
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                // The arguments come in the order (id_champ, id_eq), which is the reverse of
                // RechercheObjectifByIdEquipeChamp. Since both are ints, swapping them compiles
                // and silently checks the wrong pair.
                using (SQLiteCommand oCmd = new SQLiteCommand("SELECT count(*) FROM DYN_objectif WHERE id_equipe = @id_equipe " +
                                                                    "AND id_championnat = @id_championnat", info.Item1))
                {
                    oCmd.Prepare();
                    oCmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_eq });
                    oCmd.Parameters.Add(new SQLiteParameter("@id_championnat", DbType.Int32) { Value = id_champ });

                    // count(*) always yields exactly one row, so ExecuteScalar returns a number
                    // here. A count of 1 gives true, and so would a count of 2 from duplicate
                    // rows; only 0 gives false.
                    int runP = Convert.ToInt32(oCmd.ExecuteScalar());
                    if (runP != 0)
                        retour = true;
                }
                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Objectif_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercheExistanceObjetObjectif"));
            }
            return retour;
        }
        #endregion        


        #region DeleteTable

        /// <summary>
        /// Removes every row of DYN_objectif with no filter, so objectives for all teams and
        /// championships are lost at once. If the command fails, the error is only logged and the
        /// table keeps its rows.
        /// </summary>
        public static void DeleteTable()
        {
            try
            {
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand oCmd = new SQLiteCommand("DELETE FROM DYN_objectif ", info.Item1))
                {
                    oCmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                // The label is built the same way as in the other methods, so log entries from
                // this class can be grouped by the "Objectif_DAO >" prefix.
                string methode = "Objectif_DAO > " + MethodInfoHelper.GetCurrentMethod("DeleteTable").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        #endregion

        #region UpdateUnObjectif

        /// <summary>
        /// Mettre a jour un objectif 
        /// </summary>
        /// <param name="obj"></param>
        public static void UpdateUnObjectif(Objectif obj)
        {
            try
            {
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                // The pair (Id_equipe, IdCompetition) only selects the row; it is not rewritten.
                // If no row has that pair, nothing changes and no error is raised, so a new pair
                // needs InsererUnObjectif instead.
                using (SQLiteCommand oCmd = new SQLiteCommand("UPDATE DYN_objectif " +
                                                                "SET  objectif_dirigeant = @objectif_dirigeant, " +
                                                                " objectif_coach = @objectif_coach, " +
                                                                " phase_objectif = @phase_objectif, " +
                                                                " id_competition_objectif = @id_competition_objectif, " +
                                                                " phase_objectif_coach = @phase_objectif_coach, " +
                                                                " id_competition_objectif_coach = @id_competition_objectif_coach, " +
                                                                " note_satisfaction = @note_satisfaction, " +
                                                                "poid_competition = @poid_competition " +
                                                                " WHERE id_equipe = @id_equipe " +
                                                                "AND id_championnat = @id_championnat", info.Item1))
                {
                    oCmd.Prepare();
                    // The objective codes, phase orders, satisfaction note and weight are bound as
                    // DbType.Byte, while the two competition ids use Int32. The insert below binds
                    // the same properties with the same types.
                    oCmd.Parameters.Add(new SQLiteParameter("@objectif_dirigeant", DbType.Byte) { Value = obj.Objectif_dirigeant });
                    oCmd.Parameters.Add(new SQLiteParameter("@objectif_coach", DbType.Byte) { Value = obj.Objectif_coach });
                    oCmd.Parameters.Add(new SQLiteParameter("@phase_objectif", DbType.Byte) { Value = obj.OrdrePhaseObjectif });
                    oCmd.Parameters.Add(new SQLiteParameter("@id_competition_objectif", DbType.Int32) { Value = obj.IdCompetitionObjectif });
                    oCmd.Parameters.Add(new SQLiteParameter("@phase_objectif_coach", DbType.Byte) { Value = obj.OrdrePhaseObjectifCoach });
                    oCmd.Parameters.Add(new SQLiteParameter("@id_competition_objectif_coach", DbType.Int32) { Value = obj.IdCompetitionObjectifCoach });
                    oCmd.Parameters.Add(new SQLiteParameter("@note_satisfaction", DbType.Byte) { Value = obj.Note_satisfaction });
                    oCmd.Parameters.Add(new SQLiteParameter("@poid_competition", DbType.Byte) { Value = obj.Poid_competition });
                    oCmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = obj.Id_equipe });
                    // The object's IdCompetition fills the id_championnat key column. The separate
                    // competition ids in IdCompetitionObjectif and IdCompetitionObjectifCoach are
                    // ordinary data columns.
                    oCmd.Parameters.Add(new SQLiteParameter("@id_championnat", DbType.Int32) { Value = obj.IdCompetition });

                    oCmd.ExecuteNonQuery();
                }
                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                string methode = "Objectif_DAO > " + MethodInfoHelper.GetCurrentMethod("UpdateUnObjectif").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        #endregion

        #region InsererUnObjectif

        /// <summary>
        /// Inserer un objectif 
        /// </summary>
        /// <param name="obj"></param>
        public static void InsererUnObjectif(Objectif obj)
        {
            try
            {
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                // Writes a new row without first checking for one with the same team and
                // championship. Whether a duplicate is rejected is left to the table definition; a
                // rejection would surface only as a logged exception.
                using (SQLiteCommand oCmd = new SQLiteCommand("INSERT INTO DYN_objectif " +
                                                              "( id_equipe, id_championnat, note_satisfaction, poid_competition, " +
                                                              " objectif_dirigeant, phase_objectif, id_competition_objectif, " +
                                                              "objectif_coach, phase_objectif_coach, id_competition_objectif_coach " +
                                                              " ) " +
                                                              "VALUES " +
                                                              "( @id_equipe, @id_championnat, @note_satisfaction, @poid_competition, " +
                                                              " @objectif_dirigeant, @phase_objectif, @id_competition_objectif, " +
                                                              " @objectif_coach, @phase_objectif_coach, @id_competition_objectif_coach " +
                                                              ")", info.Item1))
                {
                    oCmd.Prepare();
                    // Parameters are matched to the VALUES placeholders by name, so the order in
                    // which they are added here does not need to follow the column list.
                    oCmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = obj.Id_equipe });
                    oCmd.Parameters.Add(new SQLiteParameter("@id_championnat", DbType.Int32) { Value = obj.IdCompetition });
                    oCmd.Parameters.Add(new SQLiteParameter("@note_satisfaction", DbType.Byte) { Value = obj.Note_satisfaction });
                    oCmd.Parameters.Add(new SQLiteParameter("@poid_competition", DbType.Byte) { Value = obj.Poid_competition });
                    oCmd.Parameters.Add(new SQLiteParameter("@objectif_dirigeant", DbType.Byte) { Value = obj.Objectif_dirigeant });
                    oCmd.Parameters.Add(new SQLiteParameter("@phase_objectif", DbType.Byte) { Value = obj.OrdrePhaseObjectif });
                    oCmd.Parameters.Add(new SQLiteParameter("@id_competition_objectif", DbType.Int32) { Value = obj.IdCompetitionObjectif });
                    oCmd.Parameters.Add(new SQLiteParameter("@objectif_coach", DbType.Byte) { Value = obj.Objectif_coach });
                    oCmd.Parameters.Add(new SQLiteParameter("@phase_objectif_coach", DbType.Byte) { Value = obj.OrdrePhaseObjectifCoach });
                    oCmd.Parameters.Add(new SQLiteParameter("@id_competition_objectif_coach", DbType.Int32) { Value = obj.IdCompetitionObjectifCoach });

                    oCmd.ExecuteNonQuery();
                }
                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                // Like the other writers this returns nothing, so callers cannot learn from the
                // call itself whether the insert succeeded.
                string methode = "Objectif_DAO > " + MethodInfoHelper.GetCurrentMethod("InsererUnObjectif").ToString();
                Monitoring.Exception(e, methode);
            }
        }

        #endregion


        #region RechercherTousLesObjectifsSTADUneCompetition

        /// <summary>
        /// Retourne la liste des objectifs associés à une compétition STA
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<ObjectifCompetition> RechercherTousLesObjectifsSTADUneCompetition(int id_competition)
        {
            // Empty when the competition has no STA_competition_objectifs rows or when the query
            // fails.
            List<ObjectifCompetition> retour = new List<ObjectifCompetition>();
            try
            {
                DatabaseInfos info = Connexion_Bdd.getCurrentSQLiteConnection();
                // ORDER BY position_budget_renomee returns the rows ranked by that column instead
                // of in storage order, and the list keeps that order.
                using (SQLiteCommand oCmd = new SQLiteCommand(" SELECT * FROM STA_competition_objectifs " +
                                                              " WHERE id_competition = @id_competition " +
                                                              " ORDER BY position_budget_renomee", info.Item1))
                {
                    oCmd.Prepare();
                    oCmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });

                    using (SQLiteDataReader oReader = oCmd.ExecuteReader())
                    {
                        while (oReader.Read())
                        {
                            // Each row is mapped by the ObjectifCompetition reader constructor,
                            // which reads the columns returned by SELECT * on
                            // STA_competition_objectifs.
                            retour.Add(new ObjectifCompetition(oReader));
                        }

                        oReader.Close();
                    }
                }

                if (info.Item2)
                    info.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Objectif_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesObjectifsSTADUneCompetition"));
            }
            return retour;
        }

        #endregion
    }
}
