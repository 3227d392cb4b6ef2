/*
 * Loads and saves player progression records in DYN_progression_joueur, each row mapped to a
 * ProgressionJoueur through its reader constructor. Persister inserts when Id is 0 and writes the
 * new row id back into the object; otherwise it rewrites every column of the row with that Id, so
 * the same object can be saved repeatedly. The connection comes from Connexion_Bdd. The reading
 * method calls resetCurrentSQLiteConnection when Item2 is set, while Persister closes the
 * connection directly. Both report failures through Monitoring.Exception rather than throwing.
 */
using System;
using System.Collections.Generic;
using LibBDD;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;
using LibMETIER.Dates;

namespace LibDAO.Joueurs
{
    public class Progression_Joueur_DAO
    {
        private const string nomClasse = "Progression_Joueur_DAO";

        /// <summary>
        /// Returns every progression row of one player in the order SQLite yields them; the list is
        /// empty when there are none and partial if reading fails midway.
        /// </summary>
        public static List<ProgressionJoueur> RechercherLaProgressionDUnJoueur(int id_joueur)
        {
            var liste = new List<ProgressionJoueur>();

            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (var command = new SQLiteCommand("SELECT * FROM DYN_progression_joueur " +
                        " WHERE id_joueur = @id", dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = id_joueur });

                    using (var dataReaderLocal = command.ExecuteReader())
                    {
                        while (dataReaderLocal.Read())
                        {
                            liste.Add(new ProgressionJoueur(dataReaderLocal));
                        }
                        dataReaderLocal.Close();
                    }
                }
                // The connection is handed back through resetCurrentSQLiteConnection here, not
                // closed directly as in Persister.
                if (dbInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Progression_Joueur_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLaProgressionDUnJoueur").ToString());
            }

            return liste;
        }
        
        /// <summary>
        /// Saves one progression record; after a successful call, progression.Id always holds the
        /// row id, whichever branch ran.
        /// </summary>
        public static void Persister(ProgressionJoueur progression)
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // Id 0 marks a record that has never been saved.
                if (progression.Id == 0)
                {
                    using (var command = new SQLiteCommand("INSERT INTO DYN_progression_joueur" +
                        " (id_joueur, type_caracteristique, valeur, type_evolution, type_valeur, date_progression) " +
                        " VALUES(@id, @type_caracteristique, @valeur, @typeEvolution, @typeValeur, @date_progression)", dbInfos.Item1))
                    {
                        command.Prepare();
                        // @id carries the player id, not the row id; the row id is bound as @mid
                        // in the UPDATE below, so the two names must not be swapped.
                        command.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = progression.IdJoueur });
                        command.Parameters.Add(new SQLiteParameter("@type_caracteristique", System.Data.DbType.Byte) { Value = progression.TypeCaracteristique });
                        command.Parameters.Add(new SQLiteParameter("@valeur", System.Data.DbType.Single) { Value = progression.Valeur });
                        command.Parameters.Add(new SQLiteParameter("@typeEvolution", System.Data.DbType.Byte) { Value = progression.TypeEvolution });
                        command.Parameters.Add(new SQLiteParameter("@typeValeur", System.Data.DbType.Byte) { Value = progression.TypeValeur });
                        // The date is converted to seconds by DateMetier and bound as Int32, the
                        // same way in both branches.
                        command.Parameters.Add(new SQLiteParameter("@date_progression", System.Data.DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(progression.Date) });

                        command.ExecuteNonQuery();

                        // last_insert_rowid belongs to the connection, so it is read on
                        // dbInfos.Item1 straight after the INSERT; storing it in progression.Id
                        // sends the next save to the UPDATE branch.
                        using (var commandLastId = new SQLiteCommand("select last_insert_rowid()", dbInfos.Item1))
                        {
                            progression.Id = Convert.ToInt32(commandLastId.ExecuteScalar());
                        }
                    }
                }
                else
                {
                    // This update rewrites every column, including id_joueur, so changing IdJoueur
                    // on a saved record moves that row to another player instead of creating a new
                    // one.
                    using (var command = new SQLiteCommand("UPDATE DYN_progression_joueur " +
                        " SET id_joueur=@id, type_caracteristique=@type_caracteristique, valeur=@valeur, type_evolution=@typeEvolution, type_valeur=@typeValeur, date_progression=@date_progression " +
                        " WHERE id = @mid", dbInfos.Item1))
                    {
                        command.Prepare();
                        command.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = progression.IdJoueur });
                        command.Parameters.Add(new SQLiteParameter("@type_caracteristique", System.Data.DbType.Byte) { Value = progression.TypeCaracteristique });
                        command.Parameters.Add(new SQLiteParameter("@valeur", System.Data.DbType.Single) { Value = progression.Valeur });
                        command.Parameters.Add(new SQLiteParameter("@typeEvolution", System.Data.DbType.Byte) { Value = progression.TypeEvolution });
                        command.Parameters.Add(new SQLiteParameter("@typeValeur", System.Data.DbType.Byte) { Value = progression.TypeValeur });
                        command.Parameters.Add(new SQLiteParameter("@date_progression", System.Data.DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(progression.Date) });
                        command.Parameters.Add(new SQLiteParameter("@mid", System.Data.DbType.Int32) { Value = progression.Id });

                        command.ExecuteNonQuery();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                // The failure is logged with the class and method name as its title and is not
                // passed on, so the caller gets no sign that the save did not happen.
                string titre = "Progression_Joueur_DAO > " + MethodInfoHelper.GetCurrentMethod("Persister").ToString();
                Monitoring.Exception(e, titre);
            }
        }
    }
}
