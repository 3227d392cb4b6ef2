/*
 * Stores and queries trophies in the DYN_trophe table. Each row links a team, a country, a
 * championship, a season span, a final position and a coach. An insert writes one row, and the
 * lookups filter rows by team, coach, season, or championship and position, mapping each row
 * through the Trophee reader constructor. One aggregate query counts rows per team to find the
 * team with the most trophies in a championship. Every method gets the current SQLite connection
 * from Connexion_Bdd and closes it only when the second item of DatabaseInfos is true. Errors are
 * logged through Monitoring.Exception without rethrowing, so a failure yields an empty list, null
 * or nothing. Some methods are static and others need an instance, though none reads a field.
 */
using LibBDD;
using LibMETIER.Competitions;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LibDAO.Competitions
{
    /// <summary>
    /// Cette classe implémente les méthodes d'accès aux données de la table DYN_trophe dans la base SQLite
    /// </summary>
    public class Trophée_DAO
    {
        #region Attributs

        /// <summary>
        /// Nom de la classe pour le debug
        /// </summary>
        private const string nomClasse = "Trophee_DAO";

        #endregion Attributs

        #region Methodes

        /// <summary>
        /// Pour ajouter un trophée
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="id_championnat"></param>
        /// <param name="position"></param>
        public void AjouterUnNouveauTrophe(int id_equipe, int id_championnat, byte position, int pays_id, short saison_debut, short saison_fin, int id_coach)
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The team, country, championship and coach ids are written into the SQL text. The
                // two season years and the position are bound as parameters typed Int16 and Byte,
                // matching the short and byte arguments.
                using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DYN_trophe (id_equipe, pays_id, id_championnat, saison_debut, saison_fin, position, id_coach) " +
                        " VALUES (" + id_equipe + ", " + pays_id + ", " + id_championnat + ", @saisonDebut, @saisonFin, @position, " + id_coach + ")", dbInfos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@saisonDebut", DbType.Int16) { Value = saison_debut });
                    cmd.Parameters.Add(new SQLiteParameter("@saisonFin", DbType.Int16) { Value = saison_fin });
                    cmd.Parameters.Add(new SQLiteParameter("@position", DbType.Byte) { Value = position });
                    // Inserts exactly one row; nothing here looks for an existing trophy with the
                    // same team, championship and season.
                    cmd.ExecuteNonQuery();
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                // Logs with GetType(), which gives the full type name with its namespace, rather
                // than nomClasse.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnNouveauTrophe"));
            }
        }


        /// <summary>
        /// Pour rechercher tous les trophées gagnés par un club
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static List<Trophee> RechercherTropheesParSaisonDesc(int id_equipe)
        {
            // The list is empty when the team has no trophy or the query fails.
            List<Trophee> resultat = new List<Trophee>();

            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The most recent seasons by saison_fin come first. Rows with an equal saison_fin
                // come in no fixed order.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_trophe WHERE id_equipe=" + id_equipe + " ORDER BY saison_fin DESC"
                    , dbInfos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())// On lit chaque ligne une par une
                        {
                            resultat.Add(new Trophee(reader));
                        }
                        reader.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTropheesParSaisonDesc"));
            }

            return resultat;
        }

        /// <summary>
        /// Pour rechercher tous les trophées gagnés par un club depuis une saison
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="annee_min"></param>
        /// <returns></returns>
        public static List<Trophee> RechercherTropheesParSaisonDesc(int id_equipe, int annee_min)
        {
            List<Trophee> resultat = new List<Trophee>();

            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The starting season filter is inclusive: with annee_min N, a trophy whose
                // saison_debut is N is kept and one from N-1 is not.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_trophe WHERE id_equipe=" + id_equipe + " AND saison_debut>=" + annee_min 
                    + " ORDER BY saison_fin DESC", dbInfos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())// On lit chaque ligne une par une
                        {
                            resultat.Add(new Trophee(reader));
                        }
                        reader.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                // Both overloads log under the same method name, so a log entry does not say which
                // overload failed.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTropheesParSaisonDesc"));
            }

            return resultat;
        }

        /// <summary>
        /// Pour recuperer les trophees du coach
        /// </summary>
        /// <param name="id_coach"></param>
        /// <returns></returns>
        public static List<Trophee> RechercherLesTropheesDuCoachParAnnee(int id_coach, int saison_debut)
        {
            List<Trophee> resultat = new List<Trophee>();

            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Returns the coach's trophies for one exact starting season, with no ORDER BY.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_trophe WHERE id_coach=" + id_coach + " AND saison_debut=" + saison_debut, dbInfos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())// On lit chaque ligne une par une
                        {
                            resultat.Add(new Trophee(reader));
                        }
                        reader.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesTropheesDuCoachParAnnee"));
            }

            return resultat;
        }

        /// <summary>
        /// Pour recuperer le trophée par championnat
        /// </summary>
        /// <param name="id_championnat"></param>
        /// <returns></returns>
        public Trophee RechercherTropheeFromChampionnatAndAnnee(int id_championnat, int position, int saison_debut)
        {
            // Null is returned when no trophy matches the championship, position and season, or
            // when the query fails.
            Trophee resultat = null; 

            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The championship id is part of the SQL text; position and season are bound
                // through @position and @saisonDebut.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_trophe WHERE id_championnat=" + id_championnat + " AND position = @position AND saison_debut = @saisonDebut", dbInfos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@saisonDebut", DbType.Int16) { Value = saison_debut });
                    cmd.Parameters.Add(new SQLiteParameter("@position", DbType.Byte) { Value = position });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())// On lit chaque ligne une par une
                        {
                            // When several rows match, each replaces the previous one and the last
                            // row read is returned.
                            resultat = new Trophee(reader);

                        }
                        reader.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTropheeFromChampionnatAndAnnee"));
            }

            return resultat;
        }

        /// <summary>
        /// Pour recuperer les trophées d'un club par coach
        /// </summary>
        /// <param name="id_coach"></param>
        /// <returns></returns>
        public List<Trophee> RechercherTropheesParCoach(int id_coach)
        {
            List<Trophee> resultat = new List<Trophee>();

            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Returns all of the coach's trophies, across every team and season, with no ORDER
                // BY.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_trophe WHERE id_coach=" + id_coach, dbInfos.Item1))
                {
                    cmd.Prepare();
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())// On lit chaque ligne une par une
                        {
                            resultat.Add(new Trophee(reader));

                        }
                        reader.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTropheesParCoach"));
            }

            return resultat;
        }

        /// <summary>
        /// Pour recuperer les trophées d'un club par coach à une saison precise
        /// </summary>
        /// <param name="id_coach"></param>
        /// <returns></returns>
        public List<Trophee> RechercherTropheesParCoach(int id_coach, short annee)
        {
            List<Trophee> resultat = new List<Trophee>();

            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Same query as the overload above, narrowed to one starting season passed as a
                // short.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_trophe WHERE saison_debut=" + annee + " AND id_coach=" + id_coach, dbInfos.Item1))
                {
                    cmd.Prepare();
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())// On lit chaque ligne une par une
                        {
                            resultat.Add(new Trophee(reader));

                        }
                        reader.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                // Logs under the same name as the single-argument overload.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTropheesParCoach"));
            }

            return resultat;
        }

        /// <summary>
        /// Pour rechercher l'équipe la plus titrée d'une competition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static Tuple<int, int> RechercherLEquipeLaPlusTitreeDeLaCompetition(int id_competition)
        {
            // Null is returned when the championship has no trophy row or the query fails.
            Tuple<int, int> resultat = null;

            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Counts trophies per team for the championship and keeps only the top row; LIMIT
                // 0,1 skips none and takes one. With team 3 holding four rows and team 7 two, the
                // result is (3, 4). When teams tie on the highest count, which one comes first is
                // left to SQLite.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id_equipe, COUNT(*) as nb FROM DYN_trophe WHERE id_championnat=" + id_competition
                        + " GROUP BY id_equipe ORDER BY nb DESC LIMIT 0,1", dbInfos.Item1))
                {
                    cmd.Prepare();
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // Uses if rather than while because the LIMIT lets at most one row come
                        // back.
                        if (reader.Read())
                        {
                            // Item1 is the team id and Item2 its trophy count, both converted from
                            // the reader's values.
                            resultat = new Tuple<int, int>(Convert.ToInt32(reader["id_equipe"]), Convert.ToInt32(reader["nb"]));
                        }
                        reader.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLEquipeLaPlusTitreeDeLaCompetition"));
            }

            return resultat;
        }


        #endregion Methodes
    }
}
