/*
 * Loads one club competition by id from the DYN_championnat table, building it from the matching
 * row through the CompetitionClub constructor.
 */
namespace LibDAO.Competitions
{
    using System;
    using LibBDD;
    using LibMETIER.Competitions.Clubs;
    using LibTRANSVERSE.Helper;
    using System.Data;
    using System.Data.SQLite;

    public class ChampionnatNormal_DAO
    {
        private const string nomClasse = "ChampionnatNormal_DAO";

        #region Récupération

        /// <summary>
        /// Returns null when no row matches or when an error occurs before any row is read.
        /// </summary>
        public static CompetitionClub RechercherChampionnatParId(int id, int annee_actuelle)
        {
            CompetitionClub champ = null;

            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (var cmd = new SQLiteCommand("SELECT * FROM DYN_championnat WHERE id = @id", infos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id });

                    using (SQLiteDataReader myReader = cmd.ExecuteReader())
                    {
                        while (myReader.Read())
                        {
                            // Each row overwrites champ, so the last matching row wins.
                            champ = new CompetitionClub(myReader, infos.Item1, annee_actuelle, Connexion_Bdd.IsOpenDatabaseCrypted);
                        }
                        myReader.Close();
                    }
                }
                // The connection is closed only when the second item of the connection info is
                // true.
                if (infos.Item2) { infos.Item1.Close(); }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so callers only see the return value.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return champ;
        }
        #endregion
    }
}
