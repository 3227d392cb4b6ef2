/*
 * Reads and writes players' cursus rows in DYN_joueur_cursus and looks up cursus names in
 * STA_competition_cursus_informations, all through the shared SQLite connection returned by
 * Connexion_Bdd. Every method fetches that connection, runs parameterised commands on it, then
 * resets the shared connection only when the second item of the returned DatabaseInfos is set. Any
 * exception goes to Monitoring.Exception and the method returns its default value instead of
 * throwing. GenererTousLesCursusManquants drives the write path by calling AjouterUnCursus once
 * per missing player and competition pair. The two Editeur variants execute their command and also
 * return it.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibDAO.Joueurs
{
    /// <summary>
    /// Cette classe g#x00E8;re tous les #x00E9;changes de donn#x00E9;es (SELECT, UPDATE, INSERT INTO et DELETE) concernant les cursus des joueurs entre l'application et la base de donn#x00E9;es.
    /// </summary>
    public class Cursus_DAO
    {
        private const string nomClasse = "Cursus_DAO";

        /// <summary>
        /// Ajoute un nouveau cursus
        /// </summary>
        /// <param name="cursus">le cursus #x00E0; ajouter</param>
        public static void AjouterUnCursus(JoueurCursus cursus)
        {
            // Any exception from the insert is logged and swallowed, so the caller gets no signal
            // about whether the row was written.
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    using (SQLiteCommand selectStatement = new SQLiteCommand("INSERT INTO DYN_joueur_cursus " +
                        " (id_joueur, id_competition, annees_effectuees) " +
                        " VALUES(@id_joueur, @id_competition, @annees_effectuees)", di.Item1))
                    {
                        // The player id and the competition id together identify the row that
                        // ModifierUnCursus later updates, so both must be set on the cursus before
                        // calling.
                        selectStatement.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = cursus.IdJoueur });
                        selectStatement.Parameters.Add(new SQLiteParameter("@id_competition", System.Data.DbType.Int32) { Value = cursus.IdCompetition });
                        // Bound as a byte, so the stored number of years is limited to 0 through
                        // 255.
                        selectStatement.Parameters.Add(new SQLiteParameter("@annees_effectuees", System.Data.DbType.Byte) { Value = cursus.AnneesEffectuees });
                        selectStatement.ExecuteNonQuery();
                    }
                    #endregion
                }
                // This step sits after the insert inside the try, so it runs only when the insert
                // succeeded, and only when the flag returned with the connection asks for it.
                if (di.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Cursus_DAO > " + MethodInfoHelper.GetCurrentMethod("AjouterUnCursus"));
            }
        }

        /// <summary>
        /// Ajoute un nouveau cursus
        /// </summary>
        /// <param name="cursus">le cursus #x00E0; ajouter</param>
        public static SQLiteCommand AjouterUnCursusEditeur(JoueurCursus cursus)
        {
            // Starts as null so that a failure before the command is built returns null; a failure
            // after construction, for example during execution, still returns the built command.
            SQLiteCommand selectStatement = null;
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    selectStatement = new SQLiteCommand("INSERT INTO DYN_joueur_cursus " +
                        " (id_joueur, id_competition, annees_effectuees) " +
                        " VALUES(@id_joueur, @id_competition, @annees_effectuees)", di.Item1);
                    selectStatement.Prepare();
                    selectStatement.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = cursus.IdJoueur });
                    selectStatement.Parameters.Add(new SQLiteParameter("@id_competition", System.Data.DbType.Int32) { Value = cursus.IdCompetition });
                    selectStatement.Parameters.Add(new SQLiteParameter("@annees_effectuees", System.Data.DbType.Byte) { Value = cursus.AnneesEffectuees });
                    // Unlike AjouterUnCursus, the command is not wrapped in a using block because
                    // it is returned below; the caller receives a command that has already run its
                    // insert, and disposing of it is left to the caller.
                    selectStatement.ExecuteNonQuery();
                    #endregion
                }
                if (di.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Cursus_DAO > " + MethodInfoHelper.GetCurrentMethod("AjouterUnCursusEditeur"));
            }
            return selectStatement;
        }

        /// <summary>
        /// Selon les comp#x00E9;titions qui proposent des cursus, on g#x00E9;n#x00E8;re tous les cursus de tous les joueurs dans ces comp#x00E9;titions qui ne sont pas pr#x00E9;sentes dans la BDD
        /// </summary>
        public static void GenererTousLesCursusManquants()
        {
            // Runs in three levels: competitions flagged with has_cursus=1, then for each of them
            // the players lacking a cursus row for it, then one insert per such player.
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    // Recherche des comp#x00E9;titions qui font des cursus
                    using (SQLiteCommand selectStatementCompet = new SQLiteCommand("SELECT ligue_id FROM STA_competition_regles WHERE has_cursus=1", di.Item1))
                    {
                        // This reader stays open for the whole loop, so the inner select and every
                        // insert made by AjouterUnCursus run on the same connection while it is
                        // still reading.
                        using (SQLiteDataReader lecteur = selectStatementCompet.ExecuteReader())
                        {
                            while (lecteur.Read())
                            {
                                // Each competition id read here is used both to find the teams of
                                // that championship and to check the cursus rows already stored
                                // for it.
                                int ligue_id = Convert.ToInt32(lecteur["ligue_id"]);

                                // Recherche des joueurs dont la comp#x00E9;tition est dans cette comp#x00E9;tition sans qu'il n'ait d'enregistrement dans le cursus
                                using (SQLiteCommand selectStatement = new SQLiteCommand("SELECT joueur_id FROM DYN_joueur WHERE  team_id IN (SELECT id_equipe FROM DYN_equipe WHERE championnat_id=@id_competition) AND " +
                                    " joueur_id NOT IN (SELECT id_joueur FROM DYN_joueur_cursus WHERE id_competition=@id_competition2)", di.Item1))
                                {
                                    selectStatement.Prepare();
                                    // The same league id is bound twice because the query names it
                                    // twice: once to find teams whose championat_id is that
                                    // league, once to exclude players who already have a cursus
                                    // row for it. Example: league 4 has teams holding players 10
                                    // and 11, and 11 already has a row for competition 4, so only
                                    // player 10 is returned.
                                    selectStatement.Parameters.Add(new SQLiteParameter("@id_competition", System.Data.DbType.Int32) { Value = ligue_id });
                                    selectStatement.Parameters.Add(new SQLiteParameter("@id_competition2", System.Data.DbType.Int32) { Value = ligue_id });

                                    // Execution de la requete SQL
                                    using (SQLiteDataReader lecteurReq = selectStatement.ExecuteReader())
                                    {
                                        while (lecteurReq.Read())
                                        {
                                            int joueur_id = Convert.ToInt32(lecteurReq["joueur_id"]);
                                            // The new JoueurCursus is built from the player id and
                                            // the league id only, and each missing pair becomes
                                            // one inserted row. AjouterUnCursus catches its own
                                            // exceptions, so one failed insert is logged there and
                                            // the loop carries on with the next player.
                                            AjouterUnCursus(new JoueurCursus(joueur_id, ligue_id));
                                        }
                                        lecteurReq.Close();
                                    }
                                }
                            }
                            lecteur.Close();
                        }
                    }
                    #endregion
                }
                if (di.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Cursus_DAO > " + MethodInfoHelper.GetCurrentMethod("GenererTousLesCursusManquants"));
            }
        }

        /// <summary>
        /// Modifie un cursus
        /// </summary>
        /// <param name="cursus">le cursus que l'on souhaite modifier</param>
        public static void ModifierUnCursus(JoueurCursus cursus)
        {
            // Only annees_effectuees changes; the row is found by the player and competition pair,
            // and when no row matches, the update changes nothing and raises no error.
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    using (SQLiteCommand selectStatement = new SQLiteCommand("UPDATE DYN_joueur_cursus " +
                        " SET annees_effectuees=@annees_effectuees " +
                        " WHERE id_joueur=@id_joueur AND id_competition=@id_competition", di.Item1))
                    {
                        selectStatement.Prepare();
                        selectStatement.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = cursus.IdJoueur });
                        selectStatement.Parameters.Add(new SQLiteParameter("@id_competition", System.Data.DbType.Int32) { Value = cursus.IdCompetition });
                        selectStatement.Parameters.Add(new SQLiteParameter("@annees_effectuees", System.Data.DbType.Byte) { Value = cursus.AnneesEffectuees });
                        selectStatement.ExecuteNonQuery();
                    }
                    #endregion
                }
                if (di.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Cursus_DAO > " + MethodInfoHelper.GetCurrentMethod("ModifierUnCursus"));
            }
        }

        /// <summary>
        /// Modifie un cursus
        /// </summary>
        /// <param name="cursus">le cursus que l'on souhaite modifier</param>
        public static SQLiteCommand ModifierUnCursusEditeur(JoueurCursus cursus)
        {
            // Same pattern as AjouterUnCursusEditeur: null comes back only if the failure happens
            // before the command is built, otherwise the executed command is returned and the
            // caller is left to dispose of it.
            SQLiteCommand selectStatement = null;
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    selectStatement = new SQLiteCommand("UPDATE DYN_joueur_cursus " +
                        " SET annees_effectuees=@annees_effectuees " +
                        " WHERE id_joueur=@id_joueur AND id_competition=@id_competition", di.Item1);
                    selectStatement.Prepare();
                    selectStatement.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = cursus.IdJoueur });
                    selectStatement.Parameters.Add(new SQLiteParameter("@id_competition", System.Data.DbType.Int32) { Value = cursus.IdCompetition });
                    selectStatement.Parameters.Add(new SQLiteParameter("@annees_effectuees", System.Data.DbType.Byte) { Value = cursus.AnneesEffectuees });
                    selectStatement.ExecuteNonQuery();
                    #endregion
                }
                if (di.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Cursus_DAO > " + MethodInfoHelper.GetCurrentMethod("ModifierUnCursusEditeur"));
            }
            return selectStatement;
        }

        /// <summary>
        /// Retourne la liste des cursus que l'on trouve dans la base de donn#x00E9;es
        /// </summary>
        /// <returns>liste de <see cref="JoueurCursus"/> contenant tous les cursus cr#x00E9;es pour tous les joueurs</returns>
        public static List<JoueurCursus> RechercherTousLesCursus()
        {
            // Stays empty when the table has no rows or when the query fails, since the exception
            // is logged rather than rethrown.
            List<JoueurCursus> liste = new List<JoueurCursus>();
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    // No ORDER BY, so the list follows whatever row order SQLite returns.
                    using (SQLiteCommand selectStatement = new SQLiteCommand("SELECT * FROM DYN_joueur_cursus", di.Item1))
                    {
                        // Execution de la requete SQL
                        using (SQLiteDataReader lecteur = selectStatement.ExecuteReader())
                        {
                            while (lecteur.Read())
                            {
                                liste.Add(new JoueurCursus(lecteur));
                            }
                            lecteur.Close();
                        }
                    }
                    #endregion
                }
                if (di.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Cursus_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesCursus"));
            }
            return liste;
        }

        /// <summary>
        /// Lance la recherche et retourne la liste des cursus tri#x00E9;s par joueur
        /// </summary>
        public static Dictionary<int, List<JoueurCursus>> RechercherTousLesCursusParJoueur()
        {
            // Maps each player id to that player's cursus rows; players without any cursus row get
            // no key at all, rather than an empty list.
            Dictionary<int, List<JoueurCursus>> joueursCursus = new Dictionary<int, List<JoueurCursus>>();
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    using (SQLiteCommand selectStatement = new SQLiteCommand("SELECT * FROM DYN_joueur_cursus", di.Item1))
                    {
                        // Execution de la requete SQL
                        using (SQLiteDataReader lecteur = selectStatement.ExecuteReader())
                        {
                            while (lecteur.Read())
                            {
                                JoueurCursus cursus = new JoueurCursus(lecteur);
                                // The first row seen for a player creates the list and later rows
                                // are appended to it. Example: rows (player 5, competition 2),
                                // (player 7, competition 2), (player 5, competition 3) give {5:
                                // [2, 3], 7: [2]}.
                                if (joueursCursus.ContainsKey(cursus.IdJoueur))
                                    joueursCursus[cursus.IdJoueur].Add(cursus);
                                else joueursCursus.Add(cursus.IdJoueur, new List<JoueurCursus>() { cursus });
                            }
                            lecteur.Close();
                        }
                    }
                    #endregion
                }
                if (di.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Cursus_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesCursusParJoueur"));
            }
            return joueursCursus;
        }

        /// <summary>
        /// Permet de retourner le nom du cursus sur base du nombre d'ann#x00E9;es effectu#x00E9;es
        /// </summary>
        public static string RechercherLeNomEnFonctionDuNombreDAnnees(int id_competition, byte nombre_annees)
        {
            // Remains the initial empty string when no row matches or when the lookup fails.
            string resultat = "";
            try
            {
                // Connexion a la BDD
                DatabaseInfos di = Connexion_Bdd.getCurrentSQLiteConnection();
                {
                    #region Initiation de la requete SQL
                    using (SQLiteCommand selectStatement = new SQLiteCommand("SELECT cle_loca FROM STA_competition_cursus_informations " +
                        " WHERE annee_cursus=@annees_effectuees AND id_competition=@id_competition", di.Item1))
                    {
                        selectStatement.Prepare();
                        selectStatement.Parameters.Add(new SQLiteParameter("@id_competition", System.Data.DbType.Int32) { Value = id_competition });
                        selectStatement.Parameters.Add(new SQLiteParameter("@annees_effectuees", System.Data.DbType.Byte) { Value = nombre_annees });
                        // ExecuteScalar returns the first column of the first matching row;
                        // Convert.ToString turns a missing row into an empty string, so callers
                        // get no exception for an unknown pair of competition and year count.
                        resultat = Convert.ToString(selectStatement.ExecuteScalar());
                    }
                    #endregion
                }
                if (di.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Cursus_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNomEnFonctionDuNombreDAnnees"));
            }
            return resultat;
        }
    }
}
