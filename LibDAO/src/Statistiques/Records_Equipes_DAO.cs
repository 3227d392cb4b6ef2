/*
 * Reads, writes and deletes team record rows in the DYN_record_equipe table, and ranks a team's
 * archived player statistics from DYN_statistiques_archives_joueur. Every method gets the current
 * SQLite connection from Connexion_Bdd and runs one command on it. It closes that connection
 * afterwards only when the returned flag Item2 is true. Exceptions are caught and passed to
 * Monitoring.Exception with the class and method name, so callers get an empty collection, a null
 * or already-run command, or nothing at all. PersisterRecords drives
 * InsererStatistiquesRecordJoueur for whole batches and disposes each command it gets back.
 */
using LibBDD;
using LibMETIER.Dates;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LibDAO.Statistiques
{
	public class Records_Equipes_DAO
	{
		/// <summary>
		/// Prefix for every Monitoring.Exception message; it is followed by " &gt; " and the name
		/// of the failing method.
		/// </summary>
		private const string nomClasse = "Records_Equipes_DAO";
		//----------------------------------------------------------------------------------------------------
		/// <summary>
		/// Permet de récupérer les records associés à une équipe sur un match
		/// </summary>
		/// <param name="id_equipe">Identifiant en base de l'équipe à récupérer</param>
		/// <returns>Une liste contenant les records par type</returns>
		public static List<StatistiquesRecordJoueur> RechercherTousLesRecordsDUneEquipeSurUnMatch(int id_equipe, byte[] recordsAPrendre = null)
		{
			// The list stays empty when the team has no rows or the query fails. Rows keep the
			// order in which SQLite returns them, since no ORDER BY is used.
			List<StatistiquesRecordJoueur> retour = new List<StatistiquesRecordJoueur>();
			try
			{
				// Connection
				DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();
				// Requete SQL
				string recordsAPrendreStr = string.Empty;
				// A null recordsAPrendre adds no type filter, so every record type of the team is
				// returned. A non-null but empty array produces " AND type IN () ", which SQLite
				// accepts and which matches no row.
				if (recordsAPrendre != null)
				{
					recordsAPrendreStr = " AND type IN (";
					// Builds a comma-separated list of the byte values as decimal text; for
					// example {1, 5} gives " AND type IN (1,5) ".
					for (int i = 0; i < recordsAPrendre.Length; ++i)
					{
						if (i > 0) { recordsAPrendreStr += ","; }
						recordsAPrendreStr += recordsAPrendre[i];
					}
					recordsAPrendreStr += ") ";
				}

				// The team filter and the optional type clause are joined into one statement;
				// id_equipe 7 with {1, 5} yields roughly "SELECT * FROM DYN_record_equipe WHERE
				// id_equipe=7 AND type IN (1,5) ".
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_record_equipe " + " WHERE id_equipe=" + id_equipe + recordsAPrendreStr, infosConn.Item1))
				{
					using (SQLiteDataReader rdr = command.ExecuteReader())
					{
						while (rdr.Read())
						{
							// The StatistiquesRecordJoueur constructor reads its fields from the
							// reader's current row.
							retour.Add(new StatistiquesRecordJoueur(rdr));
						}

						// on ferme le reader
						rdr.Close();
					}
				}
				// On ferme la connexion
				if (infosConn.Item2)
					infosConn.Item1.Close();
			}
			catch (Exception e)
			{
				// The exception is logged and not rethrown; any rows read before the failure stay
				// in the returned list.
				Monitoring.Exception(e,
					nomClasse + " > " +
					MethodInfoHelper.GetCurrentMethod(nameof(RechercherTousLesRecordsDUneEquipeSurUnMatch)));
			}
			return retour;
		}


		//----------------------------------------------------------------------------------------------------
		/// <summary>
		/// Permet de récupérer les records associés aux équipes sur un match
		/// </summary>
		/// <returns>Une liste contenant les records par type</returns>
		public static Dictionary<int, List<StatistiquesRecordJoueur>> RechercherLesRecordsSurUnMatchParEquipe()
		{
			// Groups every row of the table by team id; a team with no record has no key, rather
			// than an empty list.
			Dictionary<int, List<StatistiquesRecordJoueur>> listeRecords = new Dictionary<int, List<StatistiquesRecordJoueur>>();
			try
			{
				// Connection
				DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();
				// Requete SQL
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_record_equipe ", infosConn.Item1))
				{
					using (SQLiteDataReader rdr = command.ExecuteReader())
					{
						while (rdr.Read())
						{
							StatistiquesRecordJoueur stat = new StatistiquesRecordJoueur(rdr);
							// The first row seen for a team creates its list and later rows are
							// appended, so each list keeps the reader's row order.
							if (!listeRecords.ContainsKey(stat.IdEquipe))
								listeRecords.Add(stat.IdEquipe, new List<StatistiquesRecordJoueur>());
							listeRecords[stat.IdEquipe].Add(stat);
						}

						// on ferme le reader
						rdr.Close();
					}
				}
				// On ferme la connexion
				if (infosConn.Item2)
					infosConn.Item1.Close();
			}
			catch (Exception e)
			{
				Monitoring.Exception(e,
					nomClasse + " > " +
					MethodInfoHelper.GetCurrentMethod(nameof(RechercherLesRecordsSurUnMatchParEquipe)));
			}
			return listeRecords;
		}


		//----------------------------------------------------------------------------------------------------
		/// <summary>
		/// Permet d'insérer les records associés aux équipes
		/// </summary>
		/// <param name="recordsAInserer">liste de tous les records d'équipes à insérer</param>
		public static void PersisterRecords(List<List<StatistiquesRecordJoueur>> recordsAInserer)
		{
			try
			{
				// Null inner lists are skipped. A null outer list throws on Count, which the catch
				// below logs.
				for (int i = 0; i < recordsAInserer.Count; ++i)
				{
					if (recordsAInserer[i] != null)
					{
						for (int j = 0; j < recordsAInserer[i].Count; ++j)
						{
							// Each record is inserted by its own call and its own command. The
							// command comes back already executed, so it is disposed straight
							// away. An insert that fails after its command exists is logged inside
							// InsererStatistiquesRecordJoueur, and the loop moves on to the next
							// record.
							InsererStatistiquesRecordJoueur(recordsAInserer[i][j]).Dispose();
						}
					}
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e,
					nomClasse + " > " +
					MethodInfoHelper.GetCurrentMethod(nameof(PersisterRecords)));
			}
		}


		//----------------------------------------------------------------------------------------------------
		/// <summary>
		/// Permet d'insérer les statistiques record associées aux équipes sur un match
		/// </summary>
		/// <param name="stats">informations à mettre en base</param>
		public static SQLiteCommand InsererStatistiquesRecordJoueur(StatistiquesRecordJoueur stats)
		{
			// Stays null if getting the connection or building the command throws, so a caller may
			// receive null.
			SQLiteCommand cmd = null;
			try
			{
				// Connection
				DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();
				// Requete SQL
				cmd = new SQLiteCommand(
					"INSERT INTO DYN_record_equipe " +
					" (id_joueur, id_competition, id_phase, type, valeur, id_equipe, id_equipe_contre, date)" +
					"VALUES (@idJoueur, @idCompetition, @idPhase, @type, @valeur, @idEquipe, @id_Equipe_Contre, @date)", infosConn.Item1);
				cmd.Prepare();
				cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32)
				{ Value = stats.IdJoueur });
				cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32)
				{ Value = stats.IdCompetition });
				cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32)
				{ Value = stats.IdPhase });
				cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Byte)
				{ Value = stats.TypeRecord });
				cmd.Parameters.Add(new SQLiteParameter("@valeur", DbType.Int16)
				{ Value = stats.Valeur });
				cmd.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32)
				{ Value = stats.IdEquipe });
				cmd.Parameters.Add(new SQLiteParameter("@id_Equipe_Contre", DbType.Int32)
				{ Value = stats.IdEquipeContre });
				// The date is stored as a number of seconds computed by
				// DateMetier.RechercherNombreSecondesDansLaDate. The update and delete methods
				// convert it the same way, so their date comparisons line up with what was
				// inserted.
				cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32)
				{ Value = DateMetier.RechercherNombreSecondesDansLaDate(stats.Date) });

				// The row is written here. The command handed back has already run, and the caller
				// only has to dispose it.
				cmd.ExecuteNonQuery();

				// On ferme la connexion
				if (infosConn.Item2)
					infosConn.Item1.Close();

			}
			catch (Exception e)
			{
				Monitoring.Exception(e,
					nomClasse + " > " +
					MethodInfoHelper.GetCurrentMethod(nameof(InsererStatistiquesRecordJoueur)));
			}

			// A non-null return does not mean the insert succeeded, because an exception thrown by
			// ExecuteNonQuery is logged and the command is still returned.
			return cmd;
		}

		//----------------------------------------------------------------------------------------------------
		/// <summary>
		/// Permet d'update les statistiques record associées aux équipes sur un match
		/// </summary>
		/// <param name="stats">informations à mettre en base</param>
		public static SQLiteCommand UpdateRecordJoueur(StatistiquesRecordJoueur stats)
		{
			SQLiteCommand cmd = null;
			try
			{
				// Connection
				DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();
				// Requete SQL
				cmd = new SQLiteCommand(
					"UPDATE DYN_record_equipe" +
					" SET valeur=@valeur, id_equipe=@idEquipe, id_equipe_contre=@id_Equipe_Contre," +
					" date=@date " +
					" WHERE id_joueur=@idJoueur AND id_competition=@idCompetition AND id_phase=@idPhase AND type=@type", infosConn.Item1);
				cmd.Prepare();
				// The row to change is found by player, competition, phase and type; valeur, both
				// team ids and the date are overwritten. If no row matches, nothing changes and no
				// error is raised.
				cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32)
				{ Value = stats.IdJoueur });
				cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32)
				{ Value = stats.IdCompetition });
				cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32)
				{ Value = stats.IdPhase });
				cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Byte)
				{ Value = stats.TypeRecord });
				cmd.Parameters.Add(new SQLiteParameter("@valeur", DbType.Int16)
				{ Value = stats.Valeur });
				cmd.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32)
				{ Value = stats.IdEquipe });
				cmd.Parameters.Add(new SQLiteParameter("@id_Equipe_Contre", DbType.Int32)
				{ Value = stats.IdEquipeContre });
				cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32)
				{ Value = DateMetier.RechercherNombreSecondesDansLaDate(stats.Date) });

				// The affected-row count is discarded, so callers cannot tell whether any row
				// matched.
				cmd.ExecuteNonQuery();

				// On ferme la connexion
				if (infosConn.Item2)
					infosConn.Item1.Close();

			}
			catch (Exception e)
			{
				Monitoring.Exception(e,
					nomClasse + " > " +
					MethodInfoHelper.GetCurrentMethod(nameof(UpdateRecordJoueur)));
			}

			// As with the insert, the command is returned whether or not execution succeeded.
			return cmd;
		}


		//----------------------------------------------------------------------------------------------------
		/// <summary>
		/// Permet de supprimer tous les records d'un type donné
		/// </summary>
		/// <param name="id_equipe"></param>
		/// <param name="id_competition"></param>
		/// <param name="id_phase"></param>
		/// <param name="type_record"></param>
		public static void SupprimerRecords(int id_equipe, int id_competition, int id_phase, byte type_record)
		{
			// Removes every row of one record type for a team within one competition phase,
			// whatever the player or date.
			try
			{
				// Connection
				DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();
				// Requete SQL
				using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_record_equipe " +
					"WHERE id_equipe = @idEquipe AND id_competition = @idCompetition AND id_phase = @idPhase AND type = @type", infosConn.Item1))
				{
					cmd.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32)
					{ Value = id_equipe });
					cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32)
					{ Value = id_competition });
					cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32)
					{ Value = id_phase });
					cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Int32)
					{ Value = type_record });
					cmd.ExecuteNonQuery();
				}
				// On ferme la connexion
				if (infosConn.Item2)
					infosConn.Item1.Close();
			}
			catch (Exception e)
			{
				Monitoring.Exception(e,
					nomClasse + " > " +
					MethodInfoHelper.GetCurrentMethod(nameof(SupprimerRecords)));
			}
		}

		//----------------------------------------------------------------------------------------------------
		/// <summary>
		/// Permet de supprimer un record
		/// </summary>
		/// <param name="stats">record à supprimer</param>
		public static void SupprimerRecord(StatistiquesRecordJoueur stats)
		{
			// The match uses six columns, date included, so stats must carry the same date that
			// was stored. Several identical rows matching all six are removed together. valeur and
			// id_equipe_contre play no part in the match.
			try
			{
				// Connection
				DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();
				// Requete SQL
				using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_record_equipe " +
					"WHERE id_joueur = @idJoueur AND id_competition = @idCompetition AND id_phase = @idPhase AND id_equipe=@idEquipe AND type = @type AND date=@date", infosConn.Item1))
				{
					cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32)
					{ Value = stats.IdJoueur });
					cmd.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32)
					{ Value = stats.IdEquipe });
					cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32)
					{ Value = stats.IdCompetition });
					cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32)
					{ Value = stats.IdPhase });
					cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Int32)
					{ Value = stats.TypeRecord });
					cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32)
					{ Value = DateMetier.RechercherNombreSecondesDansLaDate(stats.Date) });
					cmd.ExecuteNonQuery();
				}
				// On ferme la connexion
				if (infosConn.Item2)
					infosConn.Item1.Close();
			}
			catch (Exception e)
			{
				Monitoring.Exception(e,
					nomClasse + " > " +
					MethodInfoHelper.GetCurrentMethod(nameof(SupprimerRecord)));
			}
		}


		//----------------------------------------------------------------------------------------------------
		/// <summary>
		/// Permet de supprimer un record
		/// </summary>
		/// <param name="stats">record à supprimer</param>
		public static SQLiteCommand SupprimerRecordRequete(StatistiquesRecordJoueur stats)
		{
			// Same delete as SupprimerRecord, but the command is neither disposed nor wrapped in
			// using here. It is executed and returned for the caller to dispose.
			SQLiteCommand cmd = null;
			try
			{
				// Connection
				DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();
				// Requete SQL
				cmd = new SQLiteCommand("DELETE FROM DYN_record_equipe " +
					"WHERE id_joueur = @idJoueur AND id_competition = @idCompetition AND id_phase = @idPhase AND id_equipe=@idEquipe AND type = @type AND date=@date", infosConn.Item1);
				cmd.Parameters.Add(new SQLiteParameter("@idJoueur", DbType.Int32)
				{ Value = stats.IdJoueur });
				cmd.Parameters.Add(new SQLiteParameter("@idEquipe", DbType.Int32)
				{ Value = stats.IdEquipe });
				cmd.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32)
				{ Value = stats.IdCompetition });
				cmd.Parameters.Add(new SQLiteParameter("@idPhase", DbType.Int32)
				{ Value = stats.IdPhase });
				cmd.Parameters.Add(new SQLiteParameter("@type", DbType.Int32)
				{ Value = stats.TypeRecord });
				cmd.Parameters.Add(new SQLiteParameter("@date", DbType.Int32)
				{ Value = DateMetier.RechercherNombreSecondesDansLaDate(stats.Date) });
				cmd.ExecuteNonQuery();

				// On ferme la connexion
				if (infosConn.Item2)
					infosConn.Item1.Close();
			}
			catch (Exception e)
			{
				Monitoring.Exception(e,
					nomClasse + " > " +
					MethodInfoHelper.GetCurrentMethod(nameof(SupprimerRecordRequete)));
			}
			return cmd;
		}


		//----------------------------------------------------------------------------------------------------
		/// <summary>
		/// Permet de supprimer tous les records
		/// </summary>
		public static void SupprimerTousLesRecords()
		{
			// Empties the whole record table for every team and competition.
			try
			{
				// Connection
				DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();
				// Requete SQL
				using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_record_equipe", infosConn.Item1))
				{
					cmd.ExecuteNonQuery();
				}
				// On ferme la connexion
				if (infosConn.Item2)
					infosConn.Item1.Close();
			}
			catch (Exception e)
			{
				Monitoring.Exception(e,
					nomClasse + " > " +
					MethodInfoHelper.GetCurrentMethod(nameof(SupprimerTousLesRecords)));
			}
		}


		//----------------------------------------------------------------------------------------------------
		/// <summary>
		/// Permet de récupérer les records associés à une équipe dans une compétition
		/// </summary>
		/// <param name="id_equipe">Identifiant en base de l'équipe à récupérer</param>
		/// <returns>Une liste contenant les records par type</returns>
		public static List<StatistiquesArchivesJoueur> RechercherLesRecordsDeLEquipeSurUnePhase(int id_equipe, int id_competition, int id_phase, int nb_matchs, byte type_record, byte total_or_average)
		{
			// Returns at most 20 archived player rows for the team in a competition, best first,
			// ranked by the statistic chosen through type_record. The list is empty on failure.
			List<StatistiquesArchivesJoueur> retour = new List<StatistiquesArchivesJoueur>();
			try
			{
				// Connection
				DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();

				// Requete SQL
				int nbRecordsAPrendre = 20;
				// Holds the ORDER BY expression; it is opened with "(" in the switch and closed by
				// the suffix appended after it.
				string typeARechercher = string.Empty;
				// Only the percentage cases set this. It drops rows whose denominator is zero,
				// because SQLite returns NULL for division by zero and those rows would otherwise
				// rank with a NULL value.
				string addClause = string.Empty;
				// Always DESC, so the highest values come first.
				string ASC_or_DESC = "DESC";

				// An id_phase equal to byte.MaxValue (255) adds no phase filter, so all phases of
				// the competition are ranked together.
				string phase = (id_phase != byte.MaxValue) ? " AND id_phase=" + id_phase : "";

				// Codes 0 to 15 pick one raw column, or a sum for code 2. Codes 50 to 52 pick a
				// made-to-attempted ratio.
				switch (type_record)
				{
					case 0:
						typeARechercher = " (minutes";
						break;
					case 1:
						typeARechercher = " (points";
						break;
					case 2:
						// Total rebounds are defensive plus offensive, summed per row before any
						// per-game division.
						typeARechercher = " ((reb_def+reb_off)";
						break;
					case 3:
						typeARechercher = " (reb_def";
						break;
					case 4:
						typeARechercher = " (reb_off";
						break;
					case 5:
						typeARechercher = " (passes";
						break;
					case 6:
						typeARechercher = " (interceptions";
						break;
					case 7:
						typeARechercher = " (contres";
						break;
					case 8:
						typeARechercher = " (tirs_reussis";
						break;
					case 9:
						typeARechercher = " (tirs_tentes";
						break;
					case 10:
						typeARechercher = " (troispts_reussis";
						break;
					case 11:
						typeARechercher = " (troispts_tentes";
						break;
					case 12:
						typeARechercher = " (lf_reussis";
						break;
					case 13:
						typeARechercher = " (lf_tentes";
						break;
					case 14:
						typeARechercher = " (balles_perdues";
						break;
					case 15:
						typeARechercher = " (evaluation";
						break;

					case 50:
						// Multiplying by 1.0 forces floating-point division in SQLite; with
						// integers alone, 7 made on 10 attempts would give 0 instead of 0.7.
						typeARechercher = " ((tirs_reussis*1.0/tirs_tentes)";
						addClause = " AND tirs_tentes > 0 ";
						break;
					case 51:
						typeARechercher = " ((troispts_reussis*1.0/troispts_tentes)";
						addClause = " AND troispts_tentes > 0 ";
						break;
					case 52:
						typeARechercher = " ((lf_reussis*1.0/lf_tentes)";
						addClause = " AND lf_tentes > 0 ";
						break;
				}
				// A value of 0 ranks per-game averages, anything else ranks totals. For example,
				// type 1 with average gives " (points*1.0/match_joue)", and with total gives "
				// (points)".
				typeARechercher += (total_or_average == 0) ? "*1.0/match_joue)" : ")";

				// nb_matchs sets the minimum games played to qualify. For example, team 3,
				// competition 2, phase 255, nb_matchs 5, type 1 and total_or_average 1 give
				// roughly "SELECT * FROM DYN_statistiques_archives_joueur WHERE id_equipe=3 AND
				// id_competition=2 AND match_joue>=5 ORDER BY (points) DESC LIMIT 20".
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_statistiques_archives_joueur " +
					" WHERE id_equipe=" + id_equipe + " AND id_competition=" + id_competition + " " +
					phase + " "+
					addClause + " AND match_joue>=" + nb_matchs +
					"  ORDER BY " + typeARechercher + " " + ASC_or_DESC + " LIMIT " + nbRecordsAPrendre, infosConn.Item1))
				{
					using (SQLiteDataReader rdr = command.ExecuteReader())
					{
						while (rdr.Read())
						{
							// Each row is mapped by the StatistiquesArchivesJoueur constructor
							// from the reader's current position.
							retour.Add(new StatistiquesArchivesJoueur(rdr));
						}

						// on ferme le reader
						rdr.Close();
					}
				}
				// On ferme la connexion
				if (infosConn.Item2)
					infosConn.Item1.Close();
			}
			catch (Exception e)
			{
				Monitoring.Exception(e,
					nomClasse + " > " +
					MethodInfoHelper.GetCurrentMethod(nameof(RechercherLesRecordsDeLEquipeSurUnePhase)));
			}
			return retour;
		}


		//----------------------------------------------------------------------------------------------------
		/// <summary>
		/// Permet de récupérer toutes les compétitions de la saison où des records sont renseignés pour une équipe donnée
		/// </summary>
		/// <param name="id_equipe"></param>
		/// <returns></returns>
		public static List<int> RechercherToutesLesCompetitionsOuLEquipeADesRecordsSurUneSaison(int id_equipe)
		{
			// Reads the archived player statistics table, not the record table, and returns each
			// competition in which the team has archived rows. GROUP BY makes each competition id
			// appear once.
			List<int> retour = new List<int>();
			try
			{
				// Connection
				DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT id_competition FROM DYN_statistiques_archives_joueur " +
					" WHERE id_equipe=" + id_equipe +" GROUP BY id_competition", infosConn.Item1))
				{
					using (SQLiteDataReader rdr = command.ExecuteReader())
					{
						while (rdr.Read())
						{
							// SQLite integer columns come back as 64-bit values, hence the
							// conversion to int.
							retour.Add(Convert.ToInt32(rdr["id_competition"]));
						}

						// on ferme le reader
						rdr.Close();
					}
				}
				// On ferme la connexion
				if (infosConn.Item2)
					infosConn.Item1.Close();
			}
			catch (Exception e)
			{
				Monitoring.Exception(e,
					nomClasse + " > " +
					MethodInfoHelper.GetCurrentMethod(nameof(RechercherToutesLesCompetitionsOuLEquipeADesRecordsSurUneSaison)));
			}
			return retour;
		}
	}
}
