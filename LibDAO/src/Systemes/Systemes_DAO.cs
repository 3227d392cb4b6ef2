/*
 * Reads, deletes and saves rows of the DYN_systemes table as Systeme objects, using the SQLite
 * connection handed out by Connexion_Bdd. Every method takes the current connection and runs its
 * commands. It closes the connection only when the second item of the DatabaseInfos pair is true,
 * so a connection that is still in use elsewhere stays open. Errors never reach the caller: they
 * are logged through Monitoring.Exception, and reads return whatever list they have built so far.
 * Saving treats the name as the key and picks insert or update from a count of rows with that
 * name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Equipes;
using LibMETIER.Systemes;
using LibTRANSVERSE.Helper;

namespace LibDAO.Systemes
{
	public class Systemes_DAO
	{
		private const string nomClasse = "Systemes_DAO";

		/// <summary>
		/// Returns every system, sorted by name ascending; the Systeme constructor builds each
		/// object from the reader while it sits on that row.
		/// </summary>
		public List<Systeme> RechercherTousLesSystemes()
		{
			List<Systeme> list = new List<Systeme>();
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand sQLiteCommand = new SQLiteCommand("SELECT * FROM DYN_systemes ORDER BY nom ASC", infosDb.Item1))
				{
					using (SQLiteDataReader sQLiteDataReader = sQLiteCommand.ExecuteReader())
					{
						while (sQLiteDataReader.Read())
						{
							list.Add(new Systeme(sQLiteDataReader));
						}
						sQLiteDataReader.Close();
					}
				}
				// Item2 decides who owns the connection: when it is false, the connection is left
				// open for whoever handed it out.
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				// If reading fails midway, the rows added before the failure stay in the list, and
				// that partial list is returned below.
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesSystemes"));
			}
			return list;
		}

		/// <summary>
		/// Same read as the overload above, narrowed to rows whose protection column equals the
		/// given byte; protection 2, for example, builds WHERE protection=2.
		/// </summary>
		public List<Systeme> RechercherTousLesSystemes(byte protection)
		{
			List<Systeme> list = new List<Systeme>();
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand sQLiteCommand = new SQLiteCommand("SELECT * FROM DYN_systemes WHERE protection=" + protection + " ORDER BY nom ASC", infosDb.Item1))
				{
					using (SQLiteDataReader sQLiteDataReader = sQLiteCommand.ExecuteReader())
					{
						while (sQLiteDataReader.Read())
						{
							list.Add(new Systeme(sQLiteDataReader));
						}
						sQLiteDataReader.Close();
					}
				}
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesSystemes"));
			}
			return list;
		}

		/// <summary>
		/// Deletes by IdSysteme alone; an id with no matching row deletes nothing and raises no
		/// error.
		/// </summary>
		public static void SupprimerUnSysteme(Systeme _systeme)
		{
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand sQLiteCommand = new SQLiteCommand("DELETE FROM DYN_systemes WHERE id=" + _systeme.IdSysteme, infosDb.Item1))
				{
					sQLiteCommand.ExecuteNonQuery();
				}
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Systemes_DAO > " + MethodInfoHelper.GetCurrentMethod("SupprimerUnSysteme"));
			}
		}

		public void PersisterUnSysteme(Systeme _systeme)
		{
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand sQLiteCommand = new SQLiteCommand("SELECT COUNT(*) FROM DYN_systemes WHERE nom = @nom", infosDb.Item1))
				{
					sQLiteCommand.Prepare();
					sQLiteCommand.Parameters.Add(new SQLiteParameter("@nom", DbType.String) {Value = _systeme.Nom});
					// The name is the lookup key: zero rows with this name means a new system, and
					// any other count sends it to the update branch.
					if (Convert.ToInt32(sQLiteCommand.ExecuteScalar()) == 0)
					{
						// New rows get an empty description and a duration and scenario of zero;
						// protection is written only here, because the update branch does not set
						// it.
						using (SQLiteCommand sQLiteCommand2 = new SQLiteCommand("INSERT INTO DYN_systemes"
						                                                        + " (nom, formation_depart, description, duree, defense, type, protection, scenario) "
						                                                        + " VALUES(@nom, " + _systeme.FormationDepart + ", '', 0, " + _systeme.TypeDeDefense + ", " + _systeme.TypeDeFinDuSysteme + ", " + _systeme.Protection + ", 0)", infosDb.Item1))
						{
							sQLiteCommand2.Prepare();
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@nom", DbType.String) {Value = _systeme.Nom});
							sQLiteCommand2.ExecuteNonQuery();
						}
						// Reading last_insert_rowid on the same connection right after the insert
						// gives the id SQLite assigned, which is stored back into IdSysteme so
						// that SupprimerUnSysteme can later target this row.
						using (SQLiteCommand sQLiteCommand3 = new SQLiteCommand("select last_insert_rowid()", infosDb.Item1))
						{
							_systeme.IdSysteme = Convert.ToInt32(sQLiteCommand3.ExecuteScalar());
						}
					}
					else 
					{
						// Rows are matched on the very name being set, so the name stays the same
						// and only the start formation, defence and end type change; IdSysteme is
						// not refreshed in this branch.
						using (SQLiteCommand sQLiteCommand2 = new SQLiteCommand("UPDATE DYN_systemes SET nom=@nom, formation_depart=" + _systeme.FormationDepart + ", defense=" + _systeme.TypeDeDefense + ", type=" + _systeme.TypeDeFinDuSysteme + " WHERE nom=@nom2 ", infosDb.Item1))
						{
							sQLiteCommand2.Prepare();
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@nom", DbType.String) {Value = _systeme.Nom});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@nom2", DbType.String) {Value = _systeme.Nom});
							sQLiteCommand2.ExecuteNonQuery();
						}
					}
				}
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PersisterUnSysteme"));
			}
		}
	}
}
