/*
 * Shrinks DYN_championnat by deleting championships no longer tied to a competition phase, and
 * reads the game's starting year. AllegerLaBaseDeDonnees first finds championships that no phase
 * qualification names as origin, always excluding the NCAA and NBA ids from
 * Competitions_CONSTANTES. It checks each one for qualified teams in its own phases and passes the
 * rest to Championnats_DAO.SupprimerChampionnatsFromId. It then resets relegation targets that
 * point to championships no longer present. Both methods use the Connexion_Bdd connection, close
 * it only when dbInfo.createdInMethod is true, and log failures through Monitoring.Exception.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibCONSTANTES.Parties;
using LibBDD;
using LibTRANSVERSE.Helper;
using LibCONSTANTES;
using LibCONSTANTES.Competitions;

namespace LibDAO.Parties
{
    public class NouvellePartie_DAO
    {
        /// <summary>
        /// Prefix for the method names logged with Monitoring.Exception.
        /// </summary>
        private const string nomClasse = "NouvellePartie_DAO";

        /// <summary>
        /// Supprime les championnats non utilisés (pour avoir une table DYN_championnat plus petite et exclusive pour les compétitions en cours)
        /// Supprime les championnats qui n'ont pas de compétitions spécifiques en cours (ils n'ont pas de id dans la table STA_competition_phase_equipes_qualifiees)
        ///       + supprime les coupes (ou autres) sans championnats associés
        /// </summary>
        public static void AllegerLaBaseDeDonnees()
        {
            try
            {
                DatabaseInfos dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                // Candidates are championships whose id never appears as id_competition_origine in
                // STA_competition_phase_equipes_qualifiees, other than the NCAA and NBA ids.
                using (SQLiteCommand requeteSelect = new SQLiteCommand("SELECT id FROM DYN_championnat " +
                                                                 " WHERE id NOT IN (SELECT id_competition_origine FROM STA_competition_phase_equipes_qualifiees) " +
                                                                 " AND id != " + Competitions_CONSTANTES.ID_NCAA +
                                                                 " AND id != " + Competitions_CONSTANTES.ID_NBA, dbInfo.connexion))
                {
                    requeteSelect.Prepare();
                    using (SQLiteDataReader sqlReader = requeteSelect.ExecuteReader())
                    {
                        List<int> listeChampionnat = new List<int>();
                        while (sqlReader.Read())
                        {
                            int id_championnat = Convert.ToInt32(sqlReader["id"]);

                            //on vérifie que ce championnat n'a pas une phase à venir (ex 10 equipes commence en juillet)
                            using (SQLiteCommand requeteVerif = new SQLiteCommand("SELECT COUNT(*) FROM STA_competition_phase_equipes_qualifiees " +
                                                                "WHERE id_phase IN (SELECT id FROM STA_competition_phase WHERE id_competition=" + id_championnat + ")", dbInfo.connexion))
                            {
                                // This second command runs on the same connection while the reader
                                // is still open. A candidate stays out of the delete list when any
                                // of its own phases has qualified teams; a phase with 10 listed
                                // teams gives a count of 10, and only a count of 0 adds the id.
                                if (Convert.ToInt32(requeteVerif.ExecuteScalar()) == 0)
                                    listeChampionnat.Add(id_championnat);
                            }
                        }
                        sqlReader.Close();

                        // Called after the reader is closed, and called even with an empty list
                        // when no candidate qualifies.
                        LibDAO.Competitions.Championnats_DAO.SupprimerChampionnatsFromId(listeChampionnat, true, true);

                    }
                }

                // After the deletions, relegation rows of remaining competitions whose
                // id_competition_future is positive but no longer found in DYN_championnat are set
                // to 0; rows already at 0 or below are left unchanged.
                using (SQLiteCommand requeteUpd = new SQLiteCommand("UPDATE STA_competition_relegations SET id_competition_future=0 " +
                                                                        "WHERE id_competition IN (SELECT id FROM DYN_championnat) " +
                                                                        "AND id_competition_future>0 " +
                                                                        "AND id_competition_future NOT IN (SELECT id FROM DYN_championnat)", dbInfo.connexion))
                {
                    requeteUpd.ExecuteNonQuery();
                }

                if (dbInfo.createdInMethod) dbInfo.connexion.Close();
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AllegerLaBaseDeDonnees")); }


        }

        /// <summary>
        ///  retourne la date de début de partie tirée de la BDD 
        /// </summary>
        public static int RechercherDateDebutPartie()
        {
            // This default is returned when the query throws. One such case is annee_debut_jeu
            // holding NULL, since Convert.ToInt32 throws InvalidCastException on DBNull.
            int anneeDebut = 2018;
            try
            {
                DatabaseInfos dbInfo = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand requete = new SQLiteCommand("SELECT annee_debut_jeu FROM STA_infos_database", dbInfo.connexion))
                {
                    // ExecuteScalar returns the first column of the first row. On an empty table
                    // it returns null, which Convert.ToInt32 turns into 0, so 0 is returned
                    // instead of the default.
                    anneeDebut = Convert.ToInt32(requete.ExecuteScalar());
                }

                if (dbInfo.createdInMethod) dbInfo.connexion.Close();
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherDateDebutPartie")); }
            
            return anneeDebut;
        }
    }
}
