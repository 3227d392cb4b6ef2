/*
 * Reads and writes the national-team tables of the SQLite database. One table holds each team's
 * flags (in_selection and roster-editable), and the other holds one row per selected player, with
 * a byte marking whether the player is a reserve. Every static method follows the same pattern: it
 * gets the current connection from Connexion_Bdd, runs one or two parameterized commands, and
 * closes the connection only when the returned DatabaseInfos says to. Any exception is caught and
 * sent to Monitoring.Exception instead of being rethrown, so callers get either nothing or the
 * default result. The methods share no state other than that connection, and none of them needs to
 * be called in a set order.
 */
namespace LibDAO.Equipes.Nationales
{
    #region Using declarations
    using System;
    using System.Collections.Generic;
    using LibBDD;
    using LibMETIER.Equipes.Nationales;
    using LibTRANSVERSE.Helper;
    using System.Data.SQLite;
    #endregion

    /// <summary>
    /// Stateless static data-access class; every member is static, so there is nothing to construct
    /// or initialise before calling it.
    /// </summary>
    public class EquipesNationales_DAO
    {
        #region Constantes
        /// <summary>
        /// Prefix for the label sent to Monitoring.Exception, which is built as this name, then "
        /// &gt; ", then what GetCurrentMethod returns for the method's name.
        /// </summary>
        private const string nomClasse = "EquipesNationales_DAO";
        #endregion

        /// <summary>
        /// Deletes every selection row of the given team, both regular players and reserves; a team
        /// with no rows is simply left unchanged.
        /// </summary>
        public static void SupprimerLaSelectionActuelle(int id_equipe)
        {
            try
            {
                DatabaseInfos infosBdd = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_equipe_nationale_selection  WHERE id_equipe=@id_equipe", infosBdd.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    command.ExecuteNonQuery();
                }
                // Item2 decides whether this method owns the connection: when it is true the
                // connection is closed here, and when it is false the connection is left open as
                // it was received.
                if (infosBdd.Item2)
                    infosBdd.Item1.Close();
            }
            catch (Exception exc)
            {
                // Swallowing the exception means the caller cannot tell whether the delete
                // happened.
                Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("SupprimerLaSelectionActuelle"));
            }
        }

        /// <summary>
        /// Inserts one selection row and stores statut unchanged in the reserviste column.
        /// Elsewhere in this class, 0 is counted as a regular player and 1 as a reserve, so other
        /// values are counted by neither query.
        /// </summary>
        public static void AjouterUnJoueurALaSelectionActuelle(int id_equipe, int id_joueur, Byte statut)
        {
            try
            {
                DatabaseInfos infosBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_equipe_nationale_selection (id_equipe, id_joueur, reserviste) VALUES(@id_equipe, @id_joueur, @reserviste)", infosBdd.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = id_joueur });
                    command.Parameters.Add(new SQLiteParameter("@reserviste", System.Data.DbType.Byte) { Value = statut });
                    command.ExecuteNonQuery();
                }
                if (infosBdd.Item2)
                    infosBdd.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterUnJoueurALaSelectionActuelle"));
            }
        }

        /// <summary>
        /// Removes a single player from one team's selection; when no row matches both ids, zero
        /// rows are deleted and no error is raised.
        /// </summary>
        public static void RetirerUnJoueurDeLaSelectionActuelle(int id_equipe, int id_joueur)
        {
            try
            {
                DatabaseInfos infosBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_equipe_nationale_selection WHERE id_equipe=@id_equipe AND id_joueur=@id_joueur", infosBdd.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = id_joueur });
                    command.ExecuteNonQuery();
                }
                if (infosBdd.Item2)
                    infosBdd.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RetirerUnJoueurDeLaSelectionActuelle"));
            }
        }

        /// <summary>
        /// Sets the in_selection flag of one team only; an unknown id_equipe updates zero rows
        /// without any error.
        /// </summary>
        public static void ChangerLeStatutEnSelection(int id_equipe, bool nouvelle_valeur)
        {
            try
            {
                DatabaseInfos infosBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_equipe_nationale SET en_selection=@valeur WHERE id_equipe = @id_equipe", infosBdd.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@valeur", System.Data.DbType.Boolean) { Value = nouvelle_valeur });
                    command.ExecuteNonQuery();
                }
                if (infosBdd.Item2)
                    infosBdd.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ChangerLeStatutEnSelection"));
            }
        }
               

        /// <summary>
        /// Has no WHERE clause, so the same value is written to the in_selection flag of every
        /// national team in one statement.
        /// </summary>
        public static void ChangerLeStatutEnSelectionDeToutesLesEquipes(bool nouvelle_valeur)
        {
            try
            {
                DatabaseInfos infosBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_equipe_nationale SET en_selection=@valeur", infosBdd.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@valeur", System.Data.DbType.Boolean) { Value = nouvelle_valeur });
                    command.ExecuteNonQuery();
                }

                if (infosBdd.Item2)
                    infosBdd.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ChangerLeStatutEnSelectionDeToutesLesEquipes"));
            }
        }

        /// <summary>
        /// Sets whether the roster of one team can be modified, using the same one-row update
        /// pattern as ChangerLeStatutEnSelection.
        /// </summary>
        public static void ChangerLeStatutModifiableDeLEffectif(int id_equipe, bool nouvelle_valeur)
        {
            try
            {
                DatabaseInfos infosBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_equipe_nationale SET modification_effectif_possible=@valeur WHERE id_equipe = @id_equipe", infosBdd.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@valeur", System.Data.DbType.Boolean) { Value = nouvelle_valeur });
                    command.ExecuteNonQuery();
                }
                if (infosBdd.Item2)
                    infosBdd.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ChangerLeStatutModifiableDeLEffectif"));
            }
        }

        /// <summary>
        /// Applies the roster-editable flag to all teams at once, just as
        /// ChangerLeStatutEnSelectionDeToutesLesEquipes does for the selection flag.
        /// </summary>
        public static void PasserTousLesEffectifsModifiables(bool valeur)
        {
            try
            {
                DatabaseInfos infosBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_equipe_nationale SET modification_effectif_possible = @valeur", infosBdd.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@valeur", System.Data.DbType.Boolean) { Value = valeur });
                    command.ExecuteNonQuery();
                }

                if (infosBdd.Item2)
                    infosBdd.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("PasserTousLesEffectifsModifiables"));
            }
        }

        /// <summary>
        /// Returns (regular count, reserve count) for one team. For example, with three rows at
        /// reserviste 0 and two at 1, it returns (3, 2).
        /// </summary>
        public static Tuple<int, int> RechercherCountSelection(int id_equipe)
        {
            // Stays (0, 0) if anything fails, because retour is only replaced after both counts
            // have succeeded.
            Tuple<int, int> retour = new Tuple<int, int>(0, 0);
            try
            {
                DatabaseInfos infosBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                int nbreTitulaires = 0;
                int nbreReservistes = 0;

                // Convert.ToByte(false) is 0, so the SQL text itself contains "reserviste=0", and
                // only id_equipe is passed as a parameter.
                using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_equipe_nationale_selection WHERE reserviste=" + Convert.ToByte(false) + " AND id_equipe=@id_equipe", infosBdd.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    // COUNT(*) always returns one row, so ExecuteScalar gives 0 rather than null
                    // for a team with no selection.
                    nbreTitulaires = Convert.ToInt32(command.ExecuteScalar());
                }
                // Convert.ToByte(true) is 1, so this second query counts only rows flagged as
                // reserves.
                using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_equipe_nationale_selection WHERE reserviste=" + Convert.ToByte(true) + " AND id_equipe=@id_equipe", infosBdd.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    nbreReservistes = Convert.ToInt32(command.ExecuteScalar());
                }

                retour = new Tuple<int, int>(nbreTitulaires, nbreReservistes);

                if (infosBdd.Item2)
                    infosBdd.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherCountSelection"));
            }

            return retour;
        }

        /// <summary>
        /// The reserviste flag is not symmetric: false returns only regular players, while true
        /// applies no filter and returns every selected player of the team, reserves included.
        /// </summary>
        public static List<int> RechercherLesJoueursSelectionnes(int id_equipe, bool reserviste)
        {
            List<int> retour = new List<int>();
            try
            {
                DatabaseInfos infosBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // Left empty when reserviste is true, so the query then filters on id_equipe
                // alone.
                string condition = "";
                if(!reserviste)
                    condition = "AND reserviste=" + Convert.ToByte(false) + " ";
                using (SQLiteCommand command = new SQLiteCommand("SELECT id_joueur FROM DYN_equipe_nationale_selection WHERE id_equipe = @id_equipe " + condition, infosBdd.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The ids are added in the order the database returns them, since no
                            // ORDER BY is given.
                            retour.Add(Convert.ToInt32(reader["id_joueur"]));
                        }

                        reader.Close();
                    }
                }

                if (infosBdd.Item2)
                    infosBdd.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesJoueursSelectionnes"));
            }

            return retour;
        }

        /// <summary>
        /// Builds one EquipeNationale per row of the national-team table, in ascending id_equipe
        /// order; an empty table gives an empty list.
        /// </summary>
        public static List<EquipeNationale> RechercherToutesLesEquipes()
        {
            List<EquipeNationale> retour = new List<EquipeNationale>();
            try
            {
                DatabaseInfos infosBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_equipe_nationale ORDER BY id_equipe ASC", infosBdd.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each object is built from the current reader row and is also handed
                            // the open connection, while the reader is still open.
                            retour.Add(new EquipeNationale(reader, infosBdd.Item1));
                        }

                        reader.Close();
                    }
                }

                if (infosBdd.Item2)
                    infosBdd.Item1.Close();
            }
            catch (Exception exc)
            {
                // If a row fails partway through, the returned list still holds the teams already
                // built before the failure.
                Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipes"));
            }

            return retour;
        }
        
        /// <summary>
        /// Looks up a team by either its short name or its full name, and returns 0 when no team
        /// matches or when an error occurs.
        /// </summary>
        public static int RechercherIDEquipeNationaleParNom(String nomEquipe)
        {
            int id_equipe = 0;
            try
            {
                DatabaseInfos infosBdd = Connexion_Bdd.getCurrentSQLiteConnection();

                // The same name is bound twice, once as @nomEquipe and once as @nomEquipe1, so one
                // value is checked against both columns.
                String requete = "SELECT id_equipe FROM DYN_equipe_nationale WHERE nom_court_equipe = @nomEquipe OR nom_equipe = @nomEquipe1";
                using (SQLiteCommand command = new SQLiteCommand(requete, infosBdd.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@nomEquipe", System.Data.DbType.String) { Value = nomEquipe });
                    command.Parameters.Add(new SQLiteParameter("@nomEquipe1", System.Data.DbType.String) { Value = nomEquipe });
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // Only the first row is read, so if several teams match either name, the
                        // id of the first one returned by the database is used.
                        if (reader.Read())
                        {
                            id_equipe = Convert.ToInt32(reader["id_equipe"]);
                        }

                        reader.Close();
                    }
                }

                if (infosBdd.Item2)
                    infosBdd.Item1.Close();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherIDEquipeNationaleParNom"));
            }

            return id_equipe;
        }
    }
}
