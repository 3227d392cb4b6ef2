/*
 * Finds the STA_matchs_tirs row that applies to a match. It first tries the row belonging to the
 * competition, then a row keyed by match length in minutes. The public method chains the two
 * private lookups and, if both leave null, falls back to a default-constructed
 * InformationsTirsMatchs. Each private lookup opens the current SQLite connection, keeps the last
 * matching row and closes the connection when DatabaseInfos says so. On error each lookup logs and
 * returns null, which the public method treats like an empty result.
 */
using LibBDD;
using LibMETIER.Competitions;
using LibTRANSVERSE.Helper;
using System;
using System.Data.SQLite;

namespace LibDAO.Competitions
{
    /// <summary>
    /// Holds no state except the nomClasse label used in log messages; every lookup is static.
    /// </summary>
    public class InformationsTirsMatchs_DAO
    {
        #region Attributs
        /// <summary>
        /// Nom de la classe pour le debug
        /// </summary>
        private const string nomClasse = "InformationsTirsMatchs_DAO";
        #endregion Attributs

        #region Methodes

        /// <summary>
        /// Pour recuperer les informations de match pour les informations Tirs/Penas
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static InformationsTirsMatchs RechercherLesInformationsEnFonctionDuMatch(int id_competition, int nb_minutes_par_match)
        {
            InformationsTirsMatchs resultat = null;
            try
            {
                // An id of 0 or below skips the competition lookup and goes straight to the
                // minutes-based row. For example, (0, 90) only queries minutes_par_match=90.
                if (id_competition > 0)
                    resultat = RechercherLesInformationsEnFonctionDuMatchPourLeChampionnat(id_competition);

                // Reached when the competition has no row of its own or its lookup failed, since
                // both cases leave null.
                if(resultat == null)
                    resultat = RechercherLesInformationsEnFonctionDuMatchPourLesMinutes(nb_minutes_par_match);

                if (resultat == null)
                    resultat = RechercherLesInformationsEnFonctionDuMatchPourLesMinutes(nb_minutes_par_match);

                // Last resort: a default-constructed object, so callers get null only if an
                // exception reaches the catch below.
                if (resultat == null)
                    resultat = new InformationsTirsMatchs();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesInformationsEnFonctionDuMatch"));
            }

            return resultat;
        }


        /// <summary>
        /// Pour recuperer les informations de match pour les informations Tirs/Penas
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        private static InformationsTirsMatchs RechercherLesInformationsEnFonctionDuMatchPourLeChampionnat(int id_competition)
        {
            InformationsTirsMatchs resultat = null;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM STA_matchs_tirs WHERE id_competition=" + id_competition, dbInfos.Item1))
                {
                    cmd.Prepare();
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())// On lit chaque ligne une par une
                        {
                            // If several rows share the competition id, each replaces the previous
                            // one and the last row read is returned.
                            resultat = new InformationsTirsMatchs(reader);

                        }
                        reader.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesInformationsEnFonctionDuMatchPourLeChampionnat"));
            }

            return resultat;
        }

        /// <summary>
        /// Pour recuperer les informations de match pour les informations Tirs/Penas
        /// </summary>
        /// <param name="nb_minutes"></param>
        /// <returns></returns>
        private static InformationsTirsMatchs RechercherLesInformationsEnFonctionDuMatchPourLesMinutes(int nb_minutes)
        {
            InformationsTirsMatchs resultat = null;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // Matches the exact number of minutes. When no row has that value, the result
                // stays null so the caller can fall back.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM STA_matchs_tirs WHERE minutes_par_match=" + nb_minutes, dbInfos.Item1))
                {
                    cmd.Prepare();
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())// On lit chaque ligne une par une
                        {
                            // As in the competition lookup, the last matching row read is the one
                            // returned.
                            resultat = new InformationsTirsMatchs(reader);

                        }
                        reader.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesInformationsEnFonctionDuMatchPourLesMinutes"));
            }

            return resultat;
        }
        #endregion Methodes
    }
}
