/*
 * Updates the game settings stored in DYN_param_partie. Each method runs a single UPDATE with no
 * WHERE clause, so the new values are written to every row of the table. UpdateStatutDeLAssistant
 * and UpdateImportantMessageSkipped each change one column. MettreAJourTousLesParametres writes
 * six columns at once and leaves entrainement_on and skip_important_messages as they are.
 * Connections come from Connexion_Bdd and are closed only when dbInfo.createdInMethod is true.
 * Exceptions are logged with nomClasse and the method name and are not rethrown.
 */
using System;
using System.Data.SQLite;
using LibBDD;
using System.Data;
using LibTRANSVERSE.Helper;

namespace LibDAO.Parties
{
    public class ParametresPartie_DAO
    {
        /// <summary>
        /// Class label used as prefix of the method names logged by Monitoring.Exception.
        /// </summary>
        private const string nomClasse = "ParametresPartie_DAO";


        public static void UpdateStatutDeLAssistant(int upd)
        {
            try
            {
                DatabaseInfos dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                
                // upd is written into the SQL text as an integer, so entrainement_on receives
                // whatever int is passed, not only 0 or 1.
                using (SQLiteCommand requete = new SQLiteCommand("UPDATE DYN_param_partie SET entrainement_on=" + upd, dbInfo.connexion))
                {
                    requete.ExecuteNonQuery();
                }

                if (dbInfo.createdInMethod) dbInfo.connexion.Close();
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateStatutDeLAssistant").ToString()); }
        }

        public static void UpdateImportantMessageSkipped(bool nouvelle_valeur)
        {
            try
            {
                DatabaseInfos dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand requete = new SQLiteCommand("UPDATE DYN_param_partie SET skip_important_messages=@valeur", dbInfo.connexion))
                {
                    requete.Prepare();
                    // The flag is bound as a DbType.Boolean parameter instead of being written
                    // into the SQL text.
                    requete.Parameters.Add(new SQLiteParameter("@valeur", DbType.Boolean) { Value = nouvelle_valeur });
                    requete.ExecuteNonQuery();
                }

                if (dbInfo.createdInMethod) dbInfo.connexion.Close();
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateImportantMessageSkipped").ToString()); }
        }


        /// <summary>
        /// Met à jour les param de la partie
        /// </summary>
        public static void MettreAJourTousLesParametres(bool display_important_message, byte frequence_auto_save, bool IgnorerOffresClubs, bool IgnorerOffresInternationales, string pathMod, string idMod)
        {
            try
            {
                DatabaseInfos dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // display_important_messages and both offer flags are bound as Boolean,
                // frequence_auto_save as Byte (0 to 255 from its byte argument), and idMod and
                // pathMod as strings. The parameter names must match the placeholders in this SQL
                // text.
                using (SQLiteCommand requeteUpdate = new SQLiteCommand("UPDATE DYN_param_partie SET display_important_messages=@valeur_display_important, "
                                                                                                  + " frequence_auto_save=@frequence, avoid_club_offers=@valeur_ignore_clubs, "
                                                                                                  + " avoid_international_offers=@valeur_ignore_internationals,"
                                                                                                  + " id_mod_associe=@idMod, path_mod_associe=@path", dbInfo.connexion))
                {
                    requeteUpdate.Prepare();
                    requeteUpdate.Parameters.Add(new SQLiteParameter("@valeur_display_important", DbType.Boolean) { Value = display_important_message });
                    requeteUpdate.Parameters.Add(new SQLiteParameter("@frequence", DbType.Byte) { Value = frequence_auto_save });
                    requeteUpdate.Parameters.Add(new SQLiteParameter("@valeur_ignore_clubs", DbType.Boolean) { Value = IgnorerOffresClubs });
                    requeteUpdate.Parameters.Add(new SQLiteParameter("@valeur_ignore_internationals", DbType.Boolean) { Value = IgnorerOffresInternationales });
                                        requeteUpdate.Parameters.Add(new SQLiteParameter("@idMod", DbType.String) { Value = idMod });
                    requeteUpdate.Parameters.Add(new SQLiteParameter("@path", DbType.String) { Value = pathMod });
                    requeteUpdate.ExecuteNonQuery();
                }

                // Closed only when dbInfo.createdInMethod is true, as in the other two methods;
                // the exception path skips this line.
                if (dbInfo.createdInMethod) dbInfo.connexion.Close();
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MettreAJourTousLesParametres").ToString()); }
        }
    }
}
