/*
 * Reads player profiles from table STA_profil_joueur, building each ProfilJoueur from a reader
 * row. One method loads the whole table, the other fetches one profile by id. Both close the
 * connection only when Item2 of the DatabaseInfos is set, and both report errors through
 * Monitoring.Exception instead of throwing.
 */
using System;
using System.Collections.Generic;
using LibBDD;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;
using LibMETIER.Joueurs;

namespace LibDAO.Joueurs
{
    public class ProfilsJoueur_DAO
    {
        private const string nomClasse = "ProfilsJoueur_DAO";

        /// <summary>
        /// Returns an empty list when the table has no rows, and the rows read so far when the
        /// query fails partway.
        /// </summary>
        public static List<ProfilJoueur> RechercherTousLesProfilsDeJoueur()
        {
            List<ProfilJoueur> liste = new List<ProfilJoueur>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (var command = new SQLiteCommand("SELECT * FROM STA_profil_joueur", dbInfos.Item1))
                {
                    using (var dataReaderLocal = command.ExecuteReader())
                    {
                        while (dataReaderLocal.Read())
                        {
                            liste.Add(new ProfilJoueur(dataReaderLocal));
                        }
                        dataReaderLocal.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "ProfilsJoueur_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesProfilsDeJoueur"));
            }
            return liste;
        }

        /// <summary>
        /// Returns null when no row has id_profil or when the query fails before a row is read, so
        /// callers must check for null.
        /// </summary>
        public static ProfilJoueur RechercherProfilParId(int id_profil)
        {
            ProfilJoueur profil = null;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();


                using (var command = new SQLiteCommand("SELECT * FROM STA_profil_joueur WHERE id=@id_profil", dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_profil", System.Data.DbType.Int32) { Value = id_profil });

                    using (var dataReaderLocal = command.ExecuteReader())
                    {
                        // The loop keeps the last row read; because the filter is on id, that is
                        // the matching profile when id identifies one row.
                        while (dataReaderLocal.Read())
                        {
                            profil = new ProfilJoueur(dataReaderLocal);
                        }
                        dataReaderLocal.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "ProfilsJoueur_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherProfilParId"));
            }
            return profil;
        }
    }
}
