/*
 * Gives access to the SQLite tables that hold international competitions, their host country for
 * each year and the teams qualified for them. The lookups return plain identifiers or entities
 * built from reader rows, while the two insert methods write a single row and return nothing.
 * Every method takes the current connection and runs one parameterised statement. It closes the
 * connection afterwards only when the connection infos request it. On an exception it logs with
 * the class name and returns its default: the list built so far, 0, or nothing.
 */
using LibBDD;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Nationales;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LibDAO.Competitions.Nationales
{
    /// <summary>
    /// All members are static; nomClasse is the only shared state and labels logged exceptions.
    /// </summary>
    public class CompetitionsNationales_DAO
    {
        // constantes
        private const string nomClasse = "CompetitionsNationales_DAO";


        /// <summary>
        /// Collects the competition id of every non-archived calendar match in which the team
        /// plays, at home or away. One id is added per match, so a competition where the team has
        /// several matches appears several times. A team with no match yields an empty list.
        /// </summary>
        public static List<int> RechercherLaCompetitionDisputeeParUneEquipeNationale(int id_equipe)
        {
            List<int> listeId = new List<int>();

            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();

                // The same team id is bound twice, through @idt and @idt2, once for each side of
                // the OR.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT competition_id FROM DYN_calendrier WHERE (equipe_home = @idt OR equipe_away = @idt2) AND archives=@archives", infos.Item1))
                {
                    commande.Prepare();

                    // On remplit les paramètres de la requête
                    commande.Parameters.Add(new SQLiteParameter("@idt", DbType.Int32) { Value = id_equipe });
                    commande.Parameters.Add(new SQLiteParameter("@idt2", DbType.Int32) { Value = id_equipe });
                    // Only rows whose archives value is 0 are kept.
                    commande.Parameters.Add(new SQLiteParameter("@archives", DbType.Byte) { Value = (byte)0 });

                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            listeId.Add(Convert.ToInt32(reader["competition_id"]));
                        }
                        reader.Close();
                    }
                }

                // On libère la connexion si elle n'était pas partagée
                if (infos.Item2)
                    infos.Item1.Close ();

            }
            catch (Exception excep)
            {
                // The list is created before the try, so after an error the caller still receives
                // it, holding any ids read before the failure.
                Monitoring.Exception(excep, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaCompetitionDisputeeParUneEquipeNationale"));
            }
            return listeId;
        }


        /// <summary>
        /// Loads every row of the international competition table, with no filter, into a
        /// CompetitionInternationale each.
        /// </summary>
        public static List<CompetitionInternationale> RechercherToutesLesCompetitions()
        {
            List<CompetitionInternationale> listeResultat = new List<CompetitionInternationale>();

            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_championnat_international", infos.Item1))
                {
                    commande.Prepare();

                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The constructor receives both the current row and the connection in
                            // use, which is still open here because it is closed only after the
                            // loop.
                            listeResultat.Add(new CompetitionInternationale(reader, infos.Item1));
                        }

                        reader.Close();
                    }

                }

                // On libère la connexion si elle n'était pas partagée
                if (infos.Item2)
                    infos.Item1.Close();

            }
            catch (Exception excep)
            {
                Monitoring.Exception(excep, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesCompetitions"));
            }

            return listeResultat;
        }

        /// <summary>
        /// Records which country hosts a competition in a given year. The signature takes the
        /// country first while the INSERT stores it last, so callers pass pays_id, then the
        /// competition, then the year.
        /// </summary>
        public static void InsererLieuCompetition(int pays_id, int id_competition, int annee)
        {
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand("INSERT INTO DYN_championnat_pays_organisateur "
                                                                        + " (id_competition, annee, id_pays) "
                                                                        + " VALUES (@id_competition, @annee, @id_pays)", infos.Item1))
                {
                    commande.Prepare();

                    // On remplit les paramètres de la requête
                    commande.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    commande.Parameters.Add(new SQLiteParameter("@annee", DbType.Int32) { Value = annee });
                    commande.Parameters.Add(new SQLiteParameter("@id_pays", DbType.Int32) { Value = pays_id });
                    // On exécute la requête
                    commande.ExecuteNonQuery();
                }

                // On libère la connexion si elle n'était pas partagée
                if (infos.Item2)
                    infos.Item1.Close();

            }
            catch (Exception excep)
            {
                Monitoring.Exception(excep, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererLieuCompetition"));
            }
        }

        /// <summary>
        /// Returns the host country id stored by InsererLieuCompetition for that competition and
        /// year, or 0.
        /// </summary>
        public static int RechercherLeLieuDeLaCompetition(int id_competition, int annee)
        {
            int idPays = 0;
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand("SELECT id_pays FROM DYN_championnat_pays_organisateur "
                                                                        + " WHERE id_competition=@id_competition AND annee=@annee", infos.Item1))
                {
                    commande.Prepare();

                    // On remplit les paramètres de la requête
                    commande.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    commande.Parameters.Add(new SQLiteParameter("@annee", DbType.Int32) { Value = annee });

                    // ExecuteScalar returns the first column of the first row; with no row it
                    // returns null, which Convert.ToInt32 turns into 0. If several rows exist for
                    // the same competition and year, only the first one returned is used.
                    idPays = Convert.ToInt32(commande.ExecuteScalar());
                }

                // On libère la connexion si elle n'était pas partagée
                if (infos.Item2)
                    infos.Item1.Close();

            }
            catch (Exception excep)
            {
                // idPays stays 0 after an error, so a failure and an absent host look the same to
                // the caller.
                Monitoring.Exception(excep, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeLieuDeLaCompetition"));
            }
            return idPays;
        }

        /// <summary>
        /// Adds one qualified team for a competition and year, tagged with a type byte.
        /// </summary>
        public static void AjouterEquipeQualifiee(int id_competition, int id_equipe, short annee, byte type)
        {
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();

                // id is passed as NULL, leaving its value to the database.
                using (SQLiteCommand commande = new SQLiteCommand("INSERT INTO DYN_qualifies_international "
                                                                        + " (id, id_equipe, id_competition, annee, type) "
                                                                        + " VALUES (NULL, @id_equipe, @id_competition, @annee, @type)", infos.Item1))
                {
                    commande.Prepare();

                    // On remplit les paramètres de la requête
                    commande.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    commande.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    commande.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    commande.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = type });
                    // On exécute la requête
                    commande.ExecuteNonQuery();
                }

                // On libère la connexion si elle n'était pas partagée
                if (infos.Item2)
                    infos.Item1.Close();

            }
            catch (Exception excep)
            {
                Monitoring.Exception(excep, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterEquipeQualifiee"));
            }
        }

        /// <summary>
        /// Returns the team id from every qualification row for that competition and year, whatever
        /// its type. annee is a short, matching how AjouterEquipeQualifiee stores it.
        /// </summary>
        public static List<int> RechercherEquipesQualifiees(int id_competition, short annee)
        {
            List<int> liste = new List<int>();

            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_qualifies_international "
                                                                        + " WHERE annee=@annee AND id_competition=@id_competition", infos.Item1))
                {
                    commande.Prepare();

                    // On remplit les paramètres de la requête
                    commande.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });
                    commande.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });

                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Only id_equipe is taken from each row, even though all columns are
                            // selected.
                            liste.Add(Convert.ToInt32(reader["id_equipe"]));
                        }
                        reader.Close();
                    }
                }

                // On libère la connexion si elle n'était pas partagée
                if (infos.Item2)
                    infos.Item1.Close();

            }
            catch (Exception excep)
            {
                Monitoring.Exception(excep, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherEquipesQualifiees"));
            }
            // An empty list means either no qualified team or an error before any row was read.
            return liste;
        }

    }
}
