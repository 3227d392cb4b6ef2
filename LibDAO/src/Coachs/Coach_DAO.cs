/*
 * Reads and writes rows of the DYN_coach SQLite table through static methods whose only shared
 * state is the class name used in log labels. Each method asks Connexion_Bdd for the current
 * connection and runs one parameterised command. Afterwards it closes that connection only when
 * the returned DatabaseInfos flag Item2 is set; otherwise the connection stays open. Lookups
 * return a single scalar, a list of Coach objects or a random id, while the update and insert
 * methods copy fields from a LibMETIER Coach object into the row. Exceptions raised inside the try
 * blocks are never rethrown: they go to Monitoring.Exception, and the caller gets the default
 * value (0, an empty string, an empty or partial list, or the command as it stood).
 */
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LibDAO.Coachs
{
    /// <summary>
    /// Classe en lien avec la table DYN_coach de la database.
    /// </summary>
    public class Coach_DAO
    {
        /// <summary>
        /// Prefix of every log label. It is joined with " &gt; " and the text MethodInfoHelper
        /// returns for the method, so log entries show which method of this class failed.
        /// </summary>
        private const string nomClasse = "Coach_DAO";

        #region Méthodes
        #region Public
		#region Recherche
        /// <summary>
        /// Retourne le prénom et le nom d'un coach en fonction de son id.
        /// </summary>
        /// <param name="id_coach">Le coach pour lequel il faut le prénom et le nom.</param>
		/// <returns>Prénom + Nom du coach.</returns>
		public static string RechercherNomCompletCoach (int id_coach)
		{
			// Stays empty when the query throws. Convert.ToString turns a missing row (null) or a
			// NULL result into an empty string, so callers get an empty string rather than null
			// for an unknown id.
			string NomCompletCoach = "";
			// Built before the try so it is ready for the catch block below.
			string Methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod ("RechercherNomCompletCoach").ToString ();
			try {
				// Item1 is the connection the command runs on. Item2 tells this method whether to
				// close that connection once it is done, which is checked after the using block.
				LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // SQLite's || operator joins the first and last name with a space: prenom "Ana"
                // and nom "Lopez" give "Ana Lopez". If either column is NULL, the whole expression
                // is NULL and the method returns an empty string.
                using (SQLiteCommand command = new SQLiteCommand("SELECT (prenom || ' ' || nom) AS nom_complet FROM DYN_coach WHERE id_coach=@id", connev.Item1))
                {
                    command.Prepare();
                    // The id is bound as a parameter, never concatenated into the SQL text.
                    command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_coach });
                    // ExecuteScalar reads only the first column of the first row, so at most one
                    // name comes back even if several rows matched.
                    NomCompletCoach = Convert.ToString(command.ExecuteScalar());
                }
				// Closed only when Item2 is set; otherwise the connection is left open for its
				// owner. Every method below that uses getCurrentSQLiteConnection repeats this
				// pattern.
				if (connev.Item2) connev.Item1.Close();
			} catch (Exception ex) {
                Monitoring.Exception (ex, Methode);
			}
			return NomCompletCoach;
		}

        /// <summary>
        /// Retourne l'id du coach de l'équipe de l'id en paramètre.
        /// </summary>
        /// <param name="id_joueur">L'id du joueur.</param>
        /// <returns>L'id du coach.</returns>
        public static int RechercherIdCoachJoueur(int id_joueur)
        {
            // Returned as 0 when no coach is found or the query fails, so callers must treat 0 as
            // "no coach".
            int id_coach_joueur = 0;
            string Methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherIdCoachJoueur").ToString();
            try
            {
                LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // Comma-joins DYN_coach, DYN_equipe and DYN_joueur. The coach's equipe_id must
                // equal a team id, that team must be the player's team_id, and the player row is
                // the one whose joueur_id equals @id. ExecuteScalar keeps the first id_coach of
                // the result.
                using (SQLiteCommand command = new SQLiteCommand("SELECT DYN_coach.[id_coach]  FROM DYN_coach,  DYN_equipe ON DYN_equipe.[id_equipe] = DYN_coach.[equipe_id] AND DYN_equipe.[id_equipe] = DYN_joueur.[team_id],  DYN_joueur ON DYN_joueur.[joueur_id] = @id", connev.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_joueur });
                    // Convert.ToInt32 maps a null scalar (no row) to 0. A NULL column value makes
                    // it throw, and the catch then leaves the result at 0 as well.
                    id_coach_joueur = Convert.ToInt32(command.ExecuteScalar());
                }
                if (connev.Item2) connev.Item1.Close();
            }
            catch (Exception ex)
            {
                // Logs the failure with the label built before the try; the method still returns
                // the default 0.
                Monitoring.Exception(ex, Methode);
            }
            return id_coach_joueur;
        }

		/// <summary>
		/// Retourne l'id du Coach de l'équipe de l'id en paramètre.
		/// </summary>
		/// <returns>L'id du Coach.</returns>
		/// <param name="id_equipe">L'id de l'équipe.</param>
		public static int RechercherCoachIdEquipe(int id_equipe)
		{
			// Left at 0 when nothing matches or the query fails.
			int ID_Coach = 0;		
			try 
			{
				LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
				String champ = "equipe_id";
				// Ids above 50000 are looked up in equipe_nationale_id and all others in
				// equipe_id. For example, 50001 searches the national-team column, while 50000 and
				// below search the club column. Only these two constant column names are ever
				// concatenated into the SQL; the id itself stays a bound parameter.
				if (id_equipe > 50000) champ = "equipe_nationale_id";
                using (SQLiteCommand command = new SQLiteCommand("SELECT DYN_coach.[id_coach] FROM DYN_coach WHERE " + champ + "=@id", connev.Item1))
                {
                    command.Prepare();
                    // The same @id value is used whichever column was chosen above.
                    command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_equipe });
                    ID_Coach = Convert.ToInt32(command.ExecuteScalar());
                }
				if (connev.Item2) connev.Item1.Close();
			} 
			catch (Exception ex) 
			{
                // Here the log label is built only on the error path, unlike the methods that
                // build it up front; the resulting text has the same form.
                String Methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherCoachIdEquipe").ToString();
                Monitoring.Exception (ex, Methode);
			}
			return ID_Coach;
		}

		/// <summary>
		/// Retourne le sexe du coach. 
		/// </summary>
		/// <returns>Le sexe du coach.</returns>
		/// <param name="id_coach">L'id du Coach.</param>
		public static byte RechercherSexeCoach(int id_coach)
		{
			// Stays 0 when there is no row or the query fails, so a result of 0 cannot be told
			// apart from a stored value of 0.
			byte Sexe = 0;
			string Methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod ("RechercherSexeCoach").ToString();
			try {
				LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT DYN_coach.[sexe] FROM DYN_coach WHERE id_coach=@id", connev.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_coach });
                    // Convert.ToByte throws on a NULL column or on a value outside 0–255, such as
                    // 300. The catch logs it and the method returns 0.
                    Sexe = Convert.ToByte(command.ExecuteScalar());
                }
				if (connev.Item2) connev.Item1.Close();
			} catch (Exception ex) {
				Monitoring.Exception (ex, Methode);
			}
			return Sexe;
		}

		/// <summary>
		/// Retourne l'id du championnat où il joue.
		/// </summary>
		/// <returns>L'id du championnat.</returns>
		/// <param name="id_coach">L'id du coach.</param>
		public static int RechercherChampionnatCoach(int id_coach)
		{
			// 0 when there is no row or the query fails.
			int ID_Championnat = 0;		
			string Methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod ("RechercherChampionnatCoach").ToString();
			try 
			{
				LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // Goes through the coach's club (equipe_id), not the national team, and returns
                // that team's championnat_id. A coach whose equipe_id matches no DYN_equipe row,
                // such as one with equipe_id 0 when no team has that id, yields no row and so 0.
                using (SQLiteCommand command = new SQLiteCommand("SELECT DYN_equipe.[championnat_id]  FROM DYN_coach,  DYN_equipe ON DYN_equipe.[id_equipe] = DYN_coach.[equipe_id]  WHERE DYN_coach.[id_coach] = @id", connev.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_coach });
                    ID_Championnat = Convert.ToInt32(command.ExecuteScalar());
                }
				if (connev.Item2) connev.Item1.Close();
			} 
			catch (Exception ex) 
			{
                Monitoring.Exception (ex, Methode);
			}
			return ID_Championnat;
		}

		/// <summary>
		/// Retourne l'id de l'équipe où le coach exerce.
		/// </summary>
		/// <returns>L'id de l'équipe.</returns>
		/// <param name="id_coach">L'id du coach.</param>
		public static int RechercherEquipeIdCoach(int id_coach)
		{
			// 0 both when the coach is unknown and when the stored equipe_id is 0, so callers
			// cannot tell these cases apart from the result.
			int ID_Equipe = 0;		
			string Methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod ("RechercherEquipeIdCoach").ToString();
			try 
			{
				LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // Reads only the club column; the national-team assignment lives in
                // equipe_nationale_id and is not considered here.
                using (SQLiteCommand command = new SQLiteCommand("SELECT DYN_coach.[equipe_id] FROM DYN_coach WHERE id_coach=@id", connev.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_coach });
                    ID_Equipe = Convert.ToInt32(command.ExecuteScalar());
                }
				if (connev.Item2) connev.Item1.Close();
			} 
			catch (Exception ex) 
			{
                Monitoring.Exception (ex, Methode);
			}
			return ID_Equipe;
		}

		/// <summary>
		/// Retourne la liste des coachs.
		/// </summary>
		/// <returns>La liste des coachs.</returns>
		/// <param name="dateActuelle">La date actuelle dans le jeu.</param>
		public static List<LibMETIER.Coachs.Coach> RechercherTousLesCoachs(DateTime dateActuelle)
		{
            // Returned even on failure. Coaches read before an exception stay in the list, so a
            // partial list is possible.
            List<LibMETIER.Coachs.Coach> LaListeDesCoachs = new List<LibMETIER.Coachs.Coach>();
			try 
			{
				LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // Ordering by id_coach makes the list ascending by id on every call.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_coach ORDER BY id_coach ASC", connev.Item1))
                {
                    command.Prepare();
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each Coach is built directly from the current reader row. The
                            // constructor also receives the same connection, the in-game date and
                            // the open database's crypted flag.
                            LaListeDesCoachs.Add(new LibMETIER.Coachs.Coach(reader, connev.Item1, dateActuelle, LibBDD.Connexion_Bdd.IsOpenDatabaseCrypted) );
                        }
                        // The reader is closed explicitly before the connection may be closed at
                        // the end of the try.
                        reader.Close();
                    }
                }
				// Reached only after the reader and command have been disposed by their using
				// blocks.
				if (connev.Item2) connev.Item1.Close();
			} 
			catch (Exception ex) 
			{
                String Methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod ("RechercherTousLesCoachs").ToString();
				Monitoring.Exception (ex, Methode);
			}
			return LaListeDesCoachs;
		}


        /// <summary>
        /// Retourne la liste des coachs à partir de la database donnée.
        /// </summary>
        /// <returns>La liste des coachs.</returns>
        /// <param name="dateActuelle">La date actuelle dans le jeu.</param>
        /// <param name="connev">La connexion à la database.</param>
        public static List<LibMETIER.Coachs.Coach> RechercherTousLesCoachsFromDatabase(DateTime dateActuelle, SQLiteConnection connev)
        {
            // Stays empty, or holds only the coaches read so far, if something fails.
            List<LibMETIER.Coachs.Coach> LaListeDesCoachs = new List<LibMETIER.Coachs.Coach>();
            try
            {
                // The crypted flag is read from the given connection rather than taken from the
                // currently open database, so it matches the data actually being read.
                bool isDatabaseCrypted = LibBDD.Connexion_Bdd.IsDatabaseCrypted(connev);
                // The caller's connection is used as it is and never closed here; the caller keeps
                // ownership of it.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_coach ORDER BY id_coach ASC", connev))
                {
                    command.Prepare();
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Same construction as in RechercherTousLesCoachs, but with the
                            // connection and crypted flag of the given database.
                            LaListeDesCoachs.Add(new LibMETIER.Coachs.Coach(reader, connev, dateActuelle, isDatabaseCrypted));
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // The label names this method so its log entries are distinct from those of
                // RechercherTousLesCoachs.
                String Methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesCoachsFromDatabase").ToString();
                Monitoring.Exception(ex, Methode);
            }
            return LaListeDesCoachs;
        }

        /// <summary>
        /// Retourne un coach au hasard pour une équipe nationale.
        /// </summary>
        /// <returns>L'id du coach.</returns>
        /// <param name="id_equipe">L'id de l'équipe nationale.</param>
        /// <param name="renomee_min">La renomee minimale</param>
        public static int RechercherCoachHasardEquipeNationale(int id_equipe, float renomee_min)
        {
            // 0 when no eligible coach exists or the query fails.
            int ID_Coach = 0;
            try
            {
                LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // Picks one random coach who meets all of these conditions: renomee lies in the
                // half-open window [renomee_min, renomee_min + 15), equipe_nationale_id is 0, and
                // retraite equals PasALaRetraite. The enum is cast to byte and written into the
                // SQL as a number. ORDER BY RANDOM() LIMIT 1 returns at most one row, chosen anew
                // on each call.
                using (SQLiteCommand command = new SQLiteCommand(" SELECT id_coach FROM DYN_coach WHERE renomee >= @renomee_min AND renomee < @renomee_max AND equipe_nationale_id = 0 AND retraite=" + (byte)LibMETIER.Coachs.Coach.RetraiteEnum.PasALaRetraite + " ORDER BY RANDOM() LIMIT 1", connev.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@renomee_min", DbType.Byte) { Value = renomee_min });
                    // Upper bound of the window. With renomee_min 40, coaches with 40 <= renomee <
                    // 55 qualify, and 55 itself does not.
                    command.Parameters.Add(new SQLiteParameter("@renomee_max", DbType.Byte) { Value = renomee_min+15f });
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // LIMIT 1 allows at most one row; if there is none, ID_Coach keeps its 0.
                        if (reader.Read())
                        {
                            ID_Coach = Convert.ToInt32(reader["id_coach"]);
                        }
                        reader.Close();
                    }
                }
                if (connev.Item2) connev.Item1.Close();
            }
            catch (Exception ex)
            {
                String Methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherCoachHasardEquipeNationale").ToString();
                Monitoring.Exception(ex, Methode);
            }
            return ID_Coach;
        }

        #endregion

        #region Mise à jour
        /// <summary>
        /// Met à jour l'équipe du Coach
        /// </summary>
        /// <param name="id_coach">L'id du Coach</param>
        /// <param name="id_equipe">L'id de la nouvelle équipe</param>
        public static void MAJEquipeClub(int id_coach, int id_equipe)
        {
            try
            {
                LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // The retraite condition leaves a retired coach's club unchanged. In that case the
                // update touches zero rows and no error is raised.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_coach SET equipe_id= @id_equipe  WHERE id_coach= @id_coach AND retraite=@retraite", connev.Item1))
                {
                    command.Prepare();
                    // Parameters are matched by name, so the order of the Add calls does not have
                    // to follow the SQL.
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@retraite", DbType.Byte) { Value = (byte)LibMETIER.Coachs.Coach.RetraiteEnum.PasALaRetraite });
                    command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = id_coach });

                    command.ExecuteNonQuery();
                }
                if (connev.Item2) connev.Item1.Close();
            }
            catch (Exception ex)
            {
                String Methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MAJEquipeClub").ToString();
                Monitoring.Exception(ex, Methode);
            }
        }

        /// <summary>
        /// Met à jour l'équipe nationale du Coach.
        /// </summary>
        /// <param name="id_coach">L'id du Coach</param>
        /// <param name="id_equipe">L'id de la nouvelle équipe</param>
        public static void MAJEquipeNationale(int id_coach, int id_equipe)
        {
            try
            {
                LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // Unlike MAJEquipeClub, there is no retraite check, so the row with that id is
                // updated whether or not the coach is retired. Passing 0 for id_equipe clears the
                // national team, which makes the coach eligible again for
                // RechercherCoachHasardEquipeNationale if the other conditions hold.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_coach SET equipe_nationale_id= @id_equipe  WHERE id_coach= @id_coach ", connev.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = id_coach });
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });

                    command.ExecuteNonQuery();
                }
                if (connev.Item2) connev.Item1.Close();
            }
            catch (Exception ex)
            {
                String Methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MAJEquipeNationale").ToString();
                Monitoring.Exception(ex, Methode);
            }
        }

        /// <summary>
        /// Met à jour l'âge du coach.
        /// </summary>
        /// <param name="id_coach">L'id du coach concerné.</param>
        public static void AugmenterLAgeDuCoach(int id_coach)
        {
            try
            {
                LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // The increment happens inside SQL, so the current age never has to be read into
                // C# first. An unknown id updates nothing and raises no error.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_coach SET age=age+1 WHERE id_coach=@id_coach", connev.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = id_coach });
                    command.ExecuteNonQuery();
                }
                if (connev.Item2) connev.Item1.Close();
            }
            catch (Exception ex)
            {
                // String concatenation calls ToString on the helper's result implicitly, so this
                // label has the same form as the others.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod ("AugmenterLAgeDuCoach"));
            }

        }
        #endregion

        #region Insert & Update & delete
        /// <summary>
        /// Met à jour les attributs du coach.
        /// </summary>
        /// <param name="coach">Le coach à mettre à jour.</param>
        public static void UpdateTousLesAttributsDuCoach(LibMETIER.Coachs.Coach coach)
        {
            try
            {
                LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // Writes only the nine attribute columns; name, teams, renomee, age and retraite
                // keep their stored values. The parameter names differ from the column names:
                // @mental fills attribut_gestion_joueur and @coaching fills attribut_tactique.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_coach SET " + " attribut_gestion_joueur=@mental, "
                        + " attribut_formation=@formation, "
                         + " attribut_experience=@experience, "
                         + " attribut_tactique=@coaching,  "
                         + " attribut_entrainement=@entrainement, "
                         + " attribut_sang_froid=@sangfroid, "
                         + " attribut_sincerite=@sincerite, "
                         + " attribut_gestion_arbitre=@arbitre, "
                         + " attribut_patience=@patience "
                        + " WHERE id_coach=@id_coach", connev.Item1))
                {
                    command.Prepare();
                    // Each attribute is cast to float and bound as Single, so it is written with
                    // single precision. For example, 12.345678901 becomes roughly 12.345679.
                    command.Parameters.Add(new SQLiteParameter("@formation", DbType.Single) { Value = (float)coach.AttributFormation });
                    command.Parameters.Add(new SQLiteParameter("@mental", DbType.Single) { Value = (float)coach.AttributGestionJoueur });
                    command.Parameters.Add(new SQLiteParameter("@experience", DbType.Single) { Value = (float)(coach.AttributExperience) });
                    command.Parameters.Add(new SQLiteParameter("@coaching", DbType.Single) { Value = (float)coach.AttributTactique });
                    command.Parameters.Add(new SQLiteParameter("@entrainement", DbType.Single) { Value = (float)coach.AttributEntrainement });
                    command.Parameters.Add(new SQLiteParameter("@sangfroid", DbType.Single) { Value = (float)coach.Attribut_sang_froid });
                    command.Parameters.Add(new SQLiteParameter("@sincerite", DbType.Single) { Value = (float)(coach.AttributSincerite) });
                    command.Parameters.Add(new SQLiteParameter("@arbitre", DbType.Single) { Value = (float)coach.AttributGestionArbitre});
                    command.Parameters.Add(new SQLiteParameter("@patience", DbType.Single) { Value = (float)coach.AttributPatience });
                    // The row is chosen by IdCoach; if no row matches, nothing changes.
                    command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = coach.IdCoach });

                    command.ExecuteNonQuery();
                }
                if (connev.Item2) connev.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateTousLesAttributsDuCoach"));
            }
        }

        /// <summary>
        /// Passe un coach à la retraite.
        /// </summary>
        /// <param name="coach">Le coach à passer à la retraite.</param>
        public static void PasserUnCoachALaRetraite(LibMETIER.Coachs.Coach coach)
        {
            try
            {
                LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // Clears both the club and the national team to 0 in the same statement, so a
                // retired coach belongs to no team. retraite is taken from the object, so the
                // caller must set coach.Retraite to the wanted value before calling.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_coach SET equipe_id= 0, equipe_nationale_id=0, retraite=@retraite  WHERE id_coach= @id_coach ", connev.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@retraite", DbType.Byte) { Value = coach.Retraite });
                    command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = coach.IdCoach });

                    command.ExecuteNonQuery();
                }
                if (connev.Item2) connev.Item1.Close();
            }
            catch (Exception ex)
            {
                String Methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PasserUnCoachALaRetraite").ToString();
                Monitoring.Exception(ex, Methode);
            }
        }

        /// <summary>
        /// Persiste la renomée du coach.
        /// </summary>
        /// <param name="coach">Le coach pour lequel il faut modifier la renomée</param>
        public static void PersisterRenomeeCoach(LibMETIER.Coachs.Coach coach)
        {
            try
            {
                LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // Touches only renomee; every other column of the coach stays as stored.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_coach SET renomee=@renomee WHERE id_coach=@id_coach", connev.Item1))
                {
                    command.Prepare();
                    // Renomee is bound as Single here, so it is written with float precision.
                    command.Parameters.Add(new SQLiteParameter("@renomee", DbType.Single) { Value = coach.Renomee });
                    command.Parameters.Add(new SQLiteParameter("@id_coach", DbType.Int32) { Value = coach.IdCoach });

                    command.ExecuteNonQuery();
                }
                if (connev.Item2) connev.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterRenomeeCoach"));
            }
        }

        /// <summary>
        /// Ajoute le coach en base de données lors de la création d'une partie.
        /// </summary>
        /// <param name="coach_a_ajouter">Le coach à ajouter.</param>
        public static void AjouterUnCoach(LibMETIER.Coachs.Coach coach_a_ajouter)
        {
            try
            {
                LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // id_coach is supplied from the object rather than generated by SQLite, so keeping
                // IdCoach unique is up to the caller. If the table rejects the row, the error is
                // only logged. retraite and nationalite_bis are not listed, so they take the
                // table's column defaults.
                using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_coach (nom, prenom, jour_naissance, mois_naissance, annee_naissance,age, nationalite_id, equipe_id, "
                        + " attribut_gestion_joueur, attribut_formation, attribut_experience, attribut_tactique, attribut_entrainement, attribut_sang_froid, "
                         + " attribut_sincerite, attribut_gestion_arbitre, attribut_patience, "
                         + " attribut_controle_user,id_coach, sexe, type_jeu, equipe_nationale_id, renomee, type_coiffure, couleur_cheveux, couleur_peau, type_barbe)"
                        + "VALUES(@name, @prename, @jour, @mois, @annee, @age, @nationalite, @equipe, "
                        + " @mental, @formation, @experience, @coaching, @entrainement, @sangfroid, @sincerite, @arbitre, @patience, "
                        + " @user, @idcoach, @sexe, @typeJeu,@equipeNationale, @renomee, @coiffure, @couleur_cheveux, @couleur_peau, @type_barbe)", connev.Item1))
                {
                    command.Prepare();
                    // When the open database is flagged as crypted, the first and last names are
                    // stored in the form produced by String_Utils.CompressString; otherwise they
                    // are stored as plain text. UpdateToutLeCoach applies the same rule, so both
                    // writers store names in one format.
                    command.Parameters.Add(new SQLiteParameter("@name", DbType.String) { Value = LibBDD.Connexion_Bdd.IsOpenDatabaseCrypted ? LibTRANSVERSE.Helper.String_Utils.CompressString(coach_a_ajouter.Nom) : coach_a_ajouter.Nom });
                    command.Parameters.Add(new SQLiteParameter("@prename", DbType.String) { Value = LibBDD.Connexion_Bdd.IsOpenDatabaseCrypted ? LibTRANSVERSE.Helper.String_Utils.CompressString(coach_a_ajouter.Prenom) : coach_a_ajouter.Prenom });
                    command.Parameters.Add(new SQLiteParameter("@age", DbType.Int16) { Value = (coach_a_ajouter.Age) });
                    command.Parameters.Add(new SQLiteParameter("@jour", DbType.Byte) { Value = coach_a_ajouter.JourNaissance });
                    command.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = coach_a_ajouter.MoisNaissance });
                    command.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = coach_a_ajouter.AnneeNaissance });
                    command.Parameters.Add(new SQLiteParameter("@equipe", DbType.Int32) { Value = coach_a_ajouter.EquipeId });
                    command.Parameters.Add(new SQLiteParameter("@equipeNationale", DbType.Int32) { Value = coach_a_ajouter.EquipeNationaleId });
                    command.Parameters.Add(new SQLiteParameter("@nationalite", DbType.Int32) { Value = coach_a_ajouter.NationaliteId });
                    command.Parameters.Add(new SQLiteParameter("@formation", DbType.Single) { Value = (float)(coach_a_ajouter.AttributFormation) });
                    command.Parameters.Add(new SQLiteParameter("@mental", DbType.Single) { Value = (float)(coach_a_ajouter.AttributGestionJoueur) });
                    command.Parameters.Add(new SQLiteParameter("@experience", DbType.Single) { Value = (float)(coach_a_ajouter.AttributExperience) });
                    command.Parameters.Add(new SQLiteParameter("@coaching", DbType.Single) { Value = (float)(coach_a_ajouter.AttributTactique) });
                    command.Parameters.Add(new SQLiteParameter("@entrainement", DbType.Single) { Value = (float)(coach_a_ajouter.AttributEntrainement) });
                    command.Parameters.Add(new SQLiteParameter("@sangfroid", DbType.Single) { Value = (float)(coach_a_ajouter.Attribut_sang_froid) });
                    // attribut_controle_user is written only at insert time; none of the update
                    // methods here changes it.
                    command.Parameters.Add(new SQLiteParameter("@user", DbType.Byte) { Value = coach_a_ajouter.Attribut_controle_user });
                    command.Parameters.Add(new SQLiteParameter("@idcoach", DbType.Int32) { Value = coach_a_ajouter.IdCoach });
                    command.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = coach_a_ajouter.Sexe });
                    command.Parameters.Add(new SQLiteParameter("@typeJeu", DbType.Byte) { Value = coach_a_ajouter.TypeJeu });
                    command.Parameters.Add(new SQLiteParameter("@renomee", DbType.Single) { Value = coach_a_ajouter.Renomee });
                    command.Parameters.Add(new SQLiteParameter("@coiffure", DbType.Byte) { Value = coach_a_ajouter.TypeCoiffure });
                    command.Parameters.Add(new SQLiteParameter("@couleur_cheveux", DbType.Byte) { Value = coach_a_ajouter.CouleurCheveux });
                    command.Parameters.Add(new SQLiteParameter("@couleur_peau", DbType.Byte) { Value = coach_a_ajouter.CouleurDePeau });
                    command.Parameters.Add(new SQLiteParameter("@type_barbe", DbType.Byte) { Value = coach_a_ajouter.TypeBarbe });
                    // These three attributes are bound as Double without the float cast used for
                    // the attributes above, so they keep full double precision.
                    command.Parameters.Add(new SQLiteParameter("@sincerite", DbType.Double) { Value = coach_a_ajouter.AttributSincerite });
                    command.Parameters.Add(new SQLiteParameter("@arbitre", DbType.Double) { Value = coach_a_ajouter.AttributGestionArbitre });
                    command.Parameters.Add(new SQLiteParameter("@patience", DbType.Double) { Value = coach_a_ajouter.AttributPatience });

                    // Nothing is returned, so a failed insert shows up only in the monitoring log.
                    command.ExecuteNonQuery();
                }
                if (connev.Item2) connev.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnCoach"));
            }

        }

        /// <summary>
        /// Ajoute le coach en base de données lors de la création d'une partie. Cette méthode exécute la requête et retourne la SQLiteCommand utilisée.
        /// </summary>
        /// <param name="coach_a_ajouter">Le coach à ajouter.</param>
        /// <returns>La commande d'insertion, ou null si sa création a échoué.</returns>
        public static SQLiteCommand AjouterUnCoachEditeur(LibMETIER.Coachs.Coach coach_a_ajouter)
        {
            // Stays null if the connection lookup or the command construction throws; that is the
            // only case in which the method returns null.
            SQLiteCommand command = null;
            try
            {
                LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // Same INSERT and parameters as AjouterUnCoach. The difference is that the command
                // is not disposed here but handed back to the caller.
                command = new SQLiteCommand("INSERT INTO DYN_coach (nom, prenom, jour_naissance, mois_naissance, annee_naissance,age, nationalite_id, equipe_id, "
                        + " attribut_gestion_joueur, attribut_formation, attribut_experience, attribut_tactique, attribut_entrainement, attribut_sang_froid, "
                         + " attribut_sincerite, attribut_gestion_arbitre, attribut_patience, "
                         + " attribut_controle_user,id_coach, sexe, type_jeu, equipe_nationale_id, renomee, type_coiffure, couleur_cheveux, couleur_peau, type_barbe)"
                        + "VALUES(@name, @prename, @jour, @mois, @annee, @age, @nationalite, @equipe, "
                        + " @mental, @formation, @experience, @coaching, @entrainement, @sangfroid, @sincerite, @arbitre, @patience, "
                        + " @user, @idcoach, @sexe, @typeJeu,@equipeNationale, @renomee, @coiffure, @couleur_cheveux, @couleur_peau, @type_barbe)", connev.Item1);
                command.Prepare();
                command.Parameters.Add(new SQLiteParameter("@name", DbType.String) { Value = LibBDD.Connexion_Bdd.IsOpenDatabaseCrypted ? LibTRANSVERSE.Helper.String_Utils.CompressString(coach_a_ajouter.Nom) : coach_a_ajouter.Nom });
                command.Parameters.Add(new SQLiteParameter("@prename", DbType.String) { Value = LibBDD.Connexion_Bdd.IsOpenDatabaseCrypted ? LibTRANSVERSE.Helper.String_Utils.CompressString(coach_a_ajouter.Prenom) : coach_a_ajouter.Prenom });
                command.Parameters.Add(new SQLiteParameter("@age", DbType.Int16) { Value = (coach_a_ajouter.Age) });
                command.Parameters.Add(new SQLiteParameter("@jour", DbType.Byte) { Value = coach_a_ajouter.JourNaissance });
                command.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = coach_a_ajouter.MoisNaissance });
                command.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = coach_a_ajouter.AnneeNaissance });
                command.Parameters.Add(new SQLiteParameter("@equipe", DbType.Int32) { Value = coach_a_ajouter.EquipeId });
                command.Parameters.Add(new SQLiteParameter("@equipeNationale", DbType.Int32) { Value = coach_a_ajouter.EquipeNationaleId });
                command.Parameters.Add(new SQLiteParameter("@nationalite", DbType.Int32) { Value = coach_a_ajouter.NationaliteId });
                command.Parameters.Add(new SQLiteParameter("@formation", DbType.Single) { Value = (float)(coach_a_ajouter.AttributFormation) });
                command.Parameters.Add(new SQLiteParameter("@mental", DbType.Single) { Value = (float)(coach_a_ajouter.AttributGestionJoueur) });
                command.Parameters.Add(new SQLiteParameter("@experience", DbType.Single) { Value = (float)(coach_a_ajouter.AttributExperience) });
                command.Parameters.Add(new SQLiteParameter("@coaching", DbType.Single) { Value = (float)(coach_a_ajouter.AttributTactique) });
                command.Parameters.Add(new SQLiteParameter("@entrainement", DbType.Single) { Value = (float)(coach_a_ajouter.AttributEntrainement) });
                command.Parameters.Add(new SQLiteParameter("@sangfroid", DbType.Single) { Value = (float)(coach_a_ajouter.Attribut_sang_froid) });
                command.Parameters.Add(new SQLiteParameter("@user", DbType.Byte) { Value = coach_a_ajouter.Attribut_controle_user });
                command.Parameters.Add(new SQLiteParameter("@idcoach", DbType.Int32) { Value = coach_a_ajouter.IdCoach });
                command.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = coach_a_ajouter.Sexe });
                command.Parameters.Add(new SQLiteParameter("@typeJeu", DbType.Byte) { Value = coach_a_ajouter.TypeJeu });
                command.Parameters.Add(new SQLiteParameter("@renomee", DbType.Single) { Value = coach_a_ajouter.Renomee });
                command.Parameters.Add(new SQLiteParameter("@coiffure", DbType.Byte) { Value = coach_a_ajouter.TypeCoiffure });
                command.Parameters.Add(new SQLiteParameter("@couleur_cheveux", DbType.Byte) { Value = coach_a_ajouter.CouleurCheveux });
                command.Parameters.Add(new SQLiteParameter("@couleur_peau", DbType.Byte) { Value = coach_a_ajouter.CouleurDePeau });
                command.Parameters.Add(new SQLiteParameter("@type_barbe", DbType.Byte) { Value = coach_a_ajouter.TypeBarbe });
                command.Parameters.Add(new SQLiteParameter("@sincerite", DbType.Double) { Value = coach_a_ajouter.AttributSincerite });
                command.Parameters.Add(new SQLiteParameter("@arbitre", DbType.Double) { Value = coach_a_ajouter.AttributGestionArbitre });
                command.Parameters.Add(new SQLiteParameter("@patience", DbType.Double) { Value = coach_a_ajouter.AttributPatience });

                // The insert runs here, before the method returns, so the command handed back has
                // already been executed.
                command.ExecuteNonQuery();
                // When Item2 is set, the command's connection is closed before the command is
                // returned.
                if (connev.Item2) connev.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnCoachEditeur"));
            }
            // Non-null even when ExecuteNonQuery threw, because the command was assigned first, so
            // a non-null result does not prove the row was inserted. Nothing here disposes the
            // command, which passes to the caller.
            return command;
        }

        /// <summary>
        /// Modifie un coach donné.
        /// </summary>
        /// <param name="coach">Le coach à mettre à jour.</param>
        /// <returns>La commande de mise à jour, ou null si sa création a échoué.</returns>
        public static SQLiteCommand UpdateToutLeCoach(LibMETIER.Coachs.Coach coach)
        {
            // null only if the failure happens before the command is created.
            SQLiteCommand command = null;
            try
            {
                LibBDD.DatabaseInfos connev = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                // Rewrites every listed column of the row, including retraite, nationalite_bis and
                // both team ids. age and attribut_controle_user are not in the SET list and keep
                // their stored values. The nom column is bound through the parameter named @abrev.
                command = new SQLiteCommand("UPDATE DYN_coach SET "
                    + " nom=@abrev,prenom=@prenom, renomee=@renommee,"
                    + "jour_naissance=@jour, "
                    + "mois_naissance=@mois, "
                    + "annee_naissance=@annee, "
                    + "nationalite_id=@nationalite, "
                    + "nationalite_bis=@nationalite_bis, "
                    + "type_coiffure=@coiffure, "
                    + "couleur_cheveux=@couleur_cheveux, "
                    + "couleur_peau=@couleur_peau, "
                    + "type_barbe=@type_barbe, "
                    + "sexe=@sexe, "
                    + "type_jeu=@typeJeu,"
                    + " attribut_gestion_joueur=@mental, "
                        + " attribut_formation=@formation, "
                         + " attribut_patience=@patience, "
                        + " attribut_experience=@experience, "
                         + " attribut_sincerite=@sincerite, "
                         + " attribut_gestion_arbitre=@arbitre, "
                         + " attribut_tactique=@coaching, "
                         + " attribut_entrainement=@entrainement , "
                         + " attribut_sang_froid=@sangfroid, "
                        + " retraite=@retraite"
                    + " , equipe_id=@equipe"
                    + ", equipe_nationale_id=@equipeNationale"
                    + " WHERE id_coach=@idcoach", connev.Item1);
                command.Prepare();
                // Same CompressString rule as the insert methods when the open database is flagged
                // as crypted.
                command.Parameters.Add(new SQLiteParameter("@abrev", DbType.String) { Value = LibBDD.Connexion_Bdd.IsOpenDatabaseCrypted ? LibTRANSVERSE.Helper.String_Utils.CompressString(coach.Nom) : coach.Nom });
                command.Parameters.Add(new SQLiteParameter("@prenom", DbType.String) { Value = LibBDD.Connexion_Bdd.IsOpenDatabaseCrypted ? LibTRANSVERSE.Helper.String_Utils.CompressString(coach.Prenom) : coach.Prenom });
                // renomee and all the attributes are bound as Double here, without the float casts
                // used by UpdateTousLesAttributsDuCoach and the inserts.
                command.Parameters.Add(new SQLiteParameter("@renommee", DbType.Double) { Value = coach.Renomee });
                command.Parameters.Add(new SQLiteParameter("@mental", DbType.Double) { Value = coach.AttributGestionJoueur });
                command.Parameters.Add(new SQLiteParameter("@formation", DbType.Double) { Value = coach.AttributFormation });
                command.Parameters.Add(new SQLiteParameter("@experience", DbType.Double) { Value = coach.AttributExperience });
                command.Parameters.Add(new SQLiteParameter("@coaching", DbType.Double) { Value = coach.AttributTactique });
                command.Parameters.Add(new SQLiteParameter("@sincerite", DbType.Double) { Value = coach.AttributSincerite });
                command.Parameters.Add(new SQLiteParameter("@arbitre", DbType.Double) { Value = coach.AttributGestionArbitre });
                command.Parameters.Add(new SQLiteParameter("@patience", DbType.Double) { Value = coach.AttributPatience });
                command.Parameters.Add(new SQLiteParameter("@entrainement", DbType.Double) { Value = coach.AttributEntrainement });
                command.Parameters.Add(new SQLiteParameter("@sangfroid", DbType.Double) { Value = coach.Attribut_sang_froid });
                command.Parameters.Add(new SQLiteParameter("@jour", DbType.Byte) { Value = coach.JourNaissance });
                command.Parameters.Add(new SQLiteParameter("@mois", DbType.Byte) { Value = coach.MoisNaissance });
                command.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = coach.AnneeNaissance });
                command.Parameters.Add(new SQLiteParameter("@nationalite", DbType.Int32) { Value = coach.NationaliteId });
                command.Parameters.Add(new SQLiteParameter("@nationalite_bis", DbType.Int32) { Value = coach.NationaliteBisId });
                command.Parameters.Add(new SQLiteParameter("@coiffure", DbType.Byte) { Value = coach.TypeCoiffure });
                command.Parameters.Add(new SQLiteParameter("@couleur_cheveux", DbType.Byte) { Value = coach.CouleurCheveux });
                command.Parameters.Add(new SQLiteParameter("@couleur_peau", DbType.Byte) { Value = coach.CouleurDePeau });
                command.Parameters.Add(new SQLiteParameter("@type_barbe", DbType.Byte) { Value = coach.TypeBarbe });
                command.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = coach.Sexe });
                command.Parameters.Add(new SQLiteParameter("@typeJeu", DbType.Byte) { Value = coach.TypeJeu });
                // retraite comes from the object, so saving a coach this way can change its
                // retirement status; MAJEquipeClub's retraite condition does not apply here.
                command.Parameters.Add(new SQLiteParameter("@retraite", DbType.Byte) { Value = coach.Retraite });
                command.Parameters.Add(new SQLiteParameter("@equipe", DbType.Int32) { Value = coach.EquipeId });
                command.Parameters.Add(new SQLiteParameter("@equipeNationale", DbType.Int32) { Value = coach.EquipeNationaleId });
                // The row is chosen by IdCoach; an unknown id changes nothing.
                command.Parameters.Add(new SQLiteParameter("@idcoach", DbType.Int32) { Value = coach.IdCoach });
                // Runs at once. As with AjouterUnCoachEditeur, the command handed back has already
                // executed and is not disposed here.
                command.ExecuteNonQuery();

                if (connev.Item2) connev.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateToutLeCoach"));
            }
            return command;
        }

        #endregion
        #endregion
        #endregion
    }
}
