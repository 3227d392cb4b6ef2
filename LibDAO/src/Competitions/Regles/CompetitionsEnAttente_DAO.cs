/*
 * Maintains the DYN_competition_en_attente table of pending competitions: listing every row,
 * adding one built from a CompetitionEnAttente, and deleting one by its Id. Each method takes the
 * current SQLite connection from Connexion_Bdd and runs a single command. The connection is closed
 * only when the second item of DatabaseInfos is true. Errors go to Monitoring.Exception and are
 * not rethrown, so a failed read yields an empty list and a failed write is only logged.
 */
using LibBDD;
using LibMETIER.Competitions.Regles.Phases;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LibDAO.Competitions.Regles
{
    /// <summary>
    /// Exposes static methods only; the class keeps nothing but the label used in log messages.
    /// </summary>
    public class CompetitionsEnAttente_DAO
    {
        #region Attributs

        /// <summary>
        /// Nom de la classe pour le debug
        /// </summary>
        private const string nomClasse = "CompetitionsAAttendre_DAO";
        #endregion Attributs

        #region Methodes

        /// <summary>
        /// Pour rechercher la liste des compétitions en attente
        /// </summary>
        /// <returns></returns>
        public static List<CompetitionEnAttente> RechercherLaListeDesCompetitionsEnAttente()
        {
            // The list is empty when the table has no rows or the query fails before any row is
            // read.
            List<CompetitionEnAttente> resultat = new List<CompetitionEnAttente>();

            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_competition_en_attente", dbInfos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())// On lit chaque ligne une par une
                        {
                            // Rows arrive in whatever order SQLite returns them, since the query
                            // has no ORDER BY.
                            resultat.Add(new CompetitionEnAttente(reader));
                        }
                        reader.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaListeDesCompetitionsEnAttente"));
            }

            return resultat;
        }

        /// <summary>
        /// Pour supprimer une competition en attente
        /// </summary>
        /// <param name="competition"></param>
        public static void SupprimerCompetitionEnAttente(CompetitionEnAttente competition)
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // Deletes by the row's own id column, not by id_competition. An Id that matches no
                // row deletes nothing and raises no error.
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_competition_en_attente WHERE id=@id", dbInfos.Item1))
                {
                    cmd.Prepare();
                    // A null competition throws when its Id is read here; the catch below only
                    // logs it.
                    cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = competition.Id });

                    cmd.ExecuteNonQuery();
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerCompetitionEnAttente"));
            }
        }

        /// <summary>
        /// Pour ajouter une compétition en attente
        /// </summary>
        /// <param name="competition"></param>
        public static void AjouterCompetitionEnAttente(CompetitionEnAttente competition)
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // The id column is not listed, so its value is left to the table definition. Only
                // the competition, phase and wait ids come from the object.
                using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DYN_competition_en_attente (id_competition, id_phase, id_attente)" +
            " VALUES(@id_competition, @id_phase, @id_attente)", dbInfos.Item1))
                {
                    cmd.Prepare();

                    // Every value is bound as an Int32 parameter taken from the object's
                    // properties.
                    cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = competition.IdCompetition });
                    cmd.Parameters.Add(new SQLiteParameter("@id_phase", DbType.Int32) { Value = competition.IdPhase });
                    cmd.Parameters.Add(new SQLiteParameter("@id_attente", DbType.Int32) { Value = competition.IdAttente });

                    cmd.ExecuteNonQuery();
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterCompetitionEnAttente"));
            }
        }

        #endregion Methodes
    }
}
