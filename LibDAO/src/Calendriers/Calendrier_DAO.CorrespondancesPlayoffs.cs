/*
 * Reads and writes the SQLite tables behind knockout brackets: the DYN_playoff_correspondance rows
 * that place each DYN_calendrier match in a competition, phase, year, round (tour), series
 * (index_match) and match_nb. It also records qualified teams and removes rows left behind once
 * calendar matches are deleted. Every method gets the current connection from Connexion_Bdd, runs
 * one or two parameterised commands on Item1, and closes it only when Item2 is true. Exceptions
 * are caught and handed to Monitoring.Exception, after which the method returns its default:
 * nothing, null, 0, or the list built so far. The three qualification lookups replay the matches
 * of a previous-round series with the same tally to choose the team that advances; they differ
 * only in filtering by conference, by groupe, or by neither.
 */
using LibBDD;
using LibMETIER.Classements;
using LibMETIER.Competitions.Phases;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LibDAO.Calendriers
{
	public partial class Calendrier_DAO
	{
		/// <summary>
		/// Ajouter une equipe qualifiée à la coupe d'Europe
		/// </summary>
		/// <param name="id_coupe"></param>
		/// <param name="id_equipe"></param>
		/// <param name="annee"></param>
		public static void ajouterEquipeQualifieeCoupeEurope(int id_coupe, int id_equipe, int annee)
		{
			try
			{
				// Item1 is the connection the command runs on and Item2 decides whether this
				// method closes it at the end; when Item2 is false the connection is left open for
				// later calls. Because the close sits inside the try, an exception thrown before
				// it leaves the connection as it was.
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				// prelim is always written as 0 by this method. Nothing here looks for an existing
				// row first, so whether a second identical call fails or adds a row depends on the
				// table's constraints.
				using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DYN_qualifie_competition (coupe_id, id_equipe, annee, prelim)  VALUES(@idcoupe, @idequipe, @annee, 0)", conn.Item1))
				{
					cmd.Prepare();
					cmd.Parameters.Add(new SQLiteParameter("@idcoupe", DbType.Int32) { Value = id_coupe });
					cmd.Parameters.Add(new SQLiteParameter("@idequipe", DbType.Int32) { Value = id_equipe });
					cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int32) { Value = annee });
					cmd.ExecuteNonQuery();
				}

				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				// The logged name joins the class prefix with the descriptor returned by
				// MethodInfoHelper; the exception is not rethrown, so the caller cannot tell that
				// the insert did not happen.
				string sMethodName = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("ajouterEquipeQualifieeCoupeEurope").ToString();
				Monitoring.Exception(ex, sMethodName);
			}
		}

		/// <summary>
		/// Deletes the calendar row of one match; an unknown id affects no row and raises no error.
		/// The match's result and bracket rows are not touched here and are only removed by
		/// SupprimerLesResultats and the parameterless SupprimerCorrespondancePlayoffs.
		/// </summary>
		public static void SupprimerUnMatch(int idmatch)
		{
			try
			{
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_calendrier WHERE match_id = @mid", conn.Item1))
				{
					cmd.Prepare();
					cmd.Parameters.Add(new SQLiteParameter("@mid", DbType.Int32) { Value = idmatch });
					cmd.ExecuteNonQuery();
				}

				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				string sMethodName = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("SupprimerUnMatch").ToString();
				Monitoring.Exception(ex, sMethodName);
			}
		}

		/// <summary>
		/// Removes every DYN_resultat row whose id_match no longer has a DYN_calendrier row, across
		/// all competitions and years at once; it finds nothing to delete until calendar rows have
		/// been removed.
		/// </summary>
		public static void SupprimerLesResultats()
		{
			try
			{
				DatabaseInfos conn = Connexion_Bdd.getCurrentSQLiteConnection();

				using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_resultat WHERE id_match NOT IN (SELECT match_id FROM DYN_calendrier)", conn.Item1))
				{
					cmd.Prepare();
					cmd.ExecuteNonQuery();
				}

				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("SupprimerLesResultats"));
			}
		}

		/// <summary>
		/// Supprimer une correspondance d'un match dans la bracket
		/// </summary>
		/// <param name="id_championnat"></param>
		/// <param name="idmatch"></param>
		public static void SupprimerCorrespondancePlayoffs(int id_championnat, int idmatch)
		{
			try
			{
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				// Both the match id and the competition id must match, so a row for the same match
				// under another competition is kept; the row is removed even while the calendar
				// match still exists.
				using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_playoff_correspondance WHERE id_match = @mid AND id_competition=@idc", conn.Item1))
				{
					cmd.Prepare();
					cmd.Parameters.Add(new SQLiteParameter("@mid", DbType.Int32) { Value = idmatch });
					cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = id_championnat });
					cmd.ExecuteNonQuery();
				}

				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("SupprimerCorrespondancePlayoffs"));
			}
		}

		/// <summary>
		/// Supprimer les correspondances des matchs absents du calendrier
		/// </summary>
		public static void SupprimerCorrespondancePlayoffs()
		{
			try
			{
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				// Unlike the overload above, this is not limited to one competition or year: every
				// bracket row whose id_match is absent from DYN_calendrier is deleted, so it does
				// its work after SupprimerUnMatch.
				using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_playoff_correspondance WHERE id_match NOT IN (SELECT match_id FROM DYN_calendrier)", conn.Item1))
				{
					cmd.ExecuteNonQuery();
				}

				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("SupprimerCorrespondancePlayoffs"));
			}
		}

		/// <summary>
		/// Persister une correspondance d'un match dans la ligue des phase finales
		/// </summary>
		/// <param name="correspondance"></param>
		public static void PersisterCorrespondancePlayoffs(PlayoffsCorrespondance correspondance)
		{
			try
			{
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				// An Id of 0 marks a correspondence not stored yet. The INSERT passes NULL for id
				// so SQLite assigns the key; this method does not read the new key back into
				// correspondance, so its Id stays 0 and calling again with the same object inserts
				// another row.
				if (correspondance.Id == 0)
				{
					using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DYN_playoff_correspondance (id, id_competition, id_match, tour, match_nb, index_match, annee, conference, groupe, id_phase) " +
					                                             "VALUES(NULL, @idc, @idm, @tour, @matchnb, @index, @annee, @conf, @groupe, @phase)", conn.Item1))
					{
						cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = correspondance.IdCompetition });
						cmd.Parameters.Add(new SQLiteParameter("@idm", DbType.Int32) { Value = correspondance.IdMatch });
						cmd.Parameters.Add(new SQLiteParameter("@tour", DbType.Int32) { Value = correspondance.Tour });
						cmd.Parameters.Add(new SQLiteParameter("@matchnb", DbType.Int32) { Value = correspondance.MatchNb });
						cmd.Parameters.Add(new SQLiteParameter("@index", DbType.Int32) { Value = correspondance.IndexMatch });
						cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int32) { Value = correspondance.Annee });
						cmd.Parameters.Add(new SQLiteParameter("@conf", DbType.Int32) { Value = correspondance.Conference });
						cmd.Parameters.Add(new SQLiteParameter("@groupe", DbType.Int32) { Value = correspondance.Groupe });
						cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = correspondance.IdPhase });
						cmd.ExecuteNonQuery();
					}
				}
				else
				{
					// Only tour, conference, match_nb, index_match, annee and groupe are
					// rewritten; id_competition, id_match and id_phase keep their stored values
					// even if the object's properties differ. An Id with no matching row updates
					// nothing and raises no error.
					using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_playoff_correspondance SET tour=@tour" +
					                                             ",conference=@conf" +
					                                             ", match_nb=@matchnb" +
					                                             ", index_match=@index" +
					                                             ", annee=@annee" +
					                                             ", groupe=@groupe" +
					                                             " WHERE id=@id", conn.Item1))
					{
						cmd.Parameters.Add(new SQLiteParameter("@tour", DbType.Int32) { Value = correspondance.Tour });
						cmd.Parameters.Add(new SQLiteParameter("@conf", DbType.Int32) { Value = correspondance.Conference });
						cmd.Parameters.Add(new SQLiteParameter("@matchnb", DbType.Int32) { Value = correspondance.MatchNb });
						cmd.Parameters.Add(new SQLiteParameter("@index", DbType.Int32) { Value = correspondance.IndexMatch });
						cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int32) { Value = correspondance.Annee });
						cmd.Parameters.Add(new SQLiteParameter("@groupe", DbType.Int32) { Value = correspondance.Groupe });
						cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = correspondance.Id });
						cmd.ExecuteNonQuery();
					}
				}

				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("PersisterCorrespondancePlayoffs"));
			}
		}

		/// <summary>
		/// Rechercher un match playoff via l'id
		/// </summary>
		/// <param name="id_match"></param>
		/// <returns></returns>
		public static PlayoffsCorrespondance RechercherMatchPlayoffsParId(int id_match)

		{
			// Stays null when no row matches or when the query fails, so callers must test for
			// null before use.
			PlayoffsCorrespondance correspondance = null;

			try
			{
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				// The filter is on id_match, not on the table key; if several rows share the match
				// id, the loop below overwrites correspondance on each read and the last row
				// returned wins.
				using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_playoff_correspondance WHERE id_match = @id", conn.Item1))
				{
					cmd.Prepare();
					cmd.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_match });
					
					using (SQLiteDataReader dr = cmd.ExecuteReader())
					{
						while (dr.Read())
						{
							correspondance = new PlayoffsCorrespondance(dr);
						}
						dr.Close();
					}
				}

				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				string sMethodName = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchPlayoffsParId");
				Monitoring.Exception(ex, sMethodName);
			}

			return correspondance;
		}

		/// <summary>
		/// Rechercher toute les équipes d'une phase à élimination
		/// </summary>
		/// <param name="phase"></param>
		/// <param name="annee"></param>
		/// <returns></returns>
		public static List<int> RechercherToutesLesEquipesDUnePhaseAElimination(PhaseCompetition phase, short annee)
		{
			var equipes = new List<int>();

			try
			{
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				// tourmin ends up as the lowest round stored for this competition, year and phase,
				// that is the bracket's first round. ExecuteScalar gives null when no row exists
				// and Convert.ToByte turns null into 0, so an empty phase searches round 0; a
				// stored tour above 255 throws an OverflowException, caught below, and the list
				// stays empty.
				byte tourmin = 0;
				using (SQLiteCommand cmd = new SQLiteCommand("SELECT tour FROM DYN_playoff_correspondance WHERE id_competition=@id_competition AND annee=@annee AND id_phase=@phase ORDER BY tour ASC LIMIT 1", conn.Item1))
				{
					cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = phase.IdCompetition });
					cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
					cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = phase.Id });
					tourmin = System.Convert.ToByte(cmd.ExecuteScalar());
				}

				// Only rows with match_nb equal to 0 in that first round are joined to their
				// calendar match. Example: four such rows give eight ids, home then away for each,
				// in the order the rows come back; the query sets no ORDER BY, so that order is
				// not fixed by the SQL.
				using (SQLiteCommand cmd = new SQLiteCommand("SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away FROM DYN_playoff_correspondance, DYN_calendrier " +
					"ON DYN_calendrier.match_id=DYN_playoff_correspondance.id_match WHERE DYN_playoff_correspondance.id_competition=@id_competition " +
					"AND DYN_playoff_correspondance.id_phase=@phase AND DYN_playoff_correspondance.annee=@annee " +
					"AND DYN_playoff_correspondance.tour=@tour AND match_nb=0", conn.Item1))
				{
					cmd.Prepare();
					cmd.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = phase.IdCompetition });
					cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = phase.Id });
					cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
					cmd.Parameters.Add(new SQLiteParameter("@tour", DbType.Byte) { Value = tourmin });

					using (SQLiteDataReader dr = cmd.ExecuteReader())
					{
						while (dr.Read())
						{
							// Both sides are added without removing duplicates, so a team that
							// appears in two of these rows is listed twice.
							equipes.Add(System.Convert.ToInt32(dr["equipe_home"]));
							equipes.Add(System.Convert.ToInt32(dr["equipe_away"]));
						}
						dr.Close();
					}
				}


				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				string sMethodName = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipesDUnePhaseAElimination");
				Monitoring.Exception(ex, sMethodName);
			}

			// If a failure happens partway through reading, the ids already added are returned.
			return equipes;
		}

		/// <summary>
		/// Rechercher l'id de l'équipe qualifiée après un tour
		/// Rechercher selon une conférence
		/// </summary>
		/// <param name="competitionBracket"></param>
		/// <param name="annee"></param>
		/// <returns></returns>
		public static int RechercherIdEquipeQualifieeDepuisTourPrecedentConference(CompetitionBracket competitionBracket, short annee, int id_conference, int id_phase)
		{
			// Returned as 0 when the query fails; when it returns no rows the tally below also
			// yields 0, because both slots of equipes are still 0 and equipes[1] is chosen.
			var idEquipeQualifiee = 0;

			try
			{
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				// Each bracket row is joined to its calendar match and its result, so matches of
				// the series that have no result row are left out of the tally. The competition,
				// round and series come from competitionBracket's previous-round properties; year,
				// phase and conference come from the arguments.
				using (SQLiteCommand cmd = new SQLiteCommand("SELECT DYN_calendrier.equipe_home, " +
					"DYN_calendrier.equipe_away," +
					//Liste des matchs
					"DYN_playoff_correspondance.id_match," +
					//Résultat des matchs 
					"DYN_resultat.home_score, DYN_resultat.away_score  " +
					"FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match " +
					"AND DYN_playoff_correspondance.id_match IN (SELECT id_match " +
					"FROM DYN_resultat) " +
					"AND DYN_resultat.id_match  = DYN_playoff_correspondance.id_match " +
					"AND DYN_playoff_correspondance.id_competition=@idc " +
					"AND DYN_playoff_correspondance.tour=@tour" +
					" AND DYN_playoff_correspondance.annee=@annee" +
					" AND DYN_playoff_correspondance.id_phase=@phase" +
					" AND DYN_playoff_correspondance.index_match=@index" +
					" AND conference=@conf", conn.Item1))
				{
					cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = competitionBracket.IdCompetitionPhasePrecedente });
					cmd.Parameters.Add(new SQLiteParameter("@tour", DbType.Int32) { Value = competitionBracket.TourPrecedent });
					cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
					cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
					cmd.Parameters.Add(new SQLiteParameter("@index", DbType.Int32) { Value = competitionBracket.IndexPrecedent });
					cmd.Parameters.Add(new SQLiteParameter("@conf", DbType.Int32) { Value = id_conference });

					using (SQLiteDataReader dr = cmd.ExecuteReader())
					{
						// wh and wa count matches won by equipes[0] and equipes[1], while gfh and
						// gfa sum their goals over the whole series, whichever side each team
						// played on.
						int wh = 0;
						int wa = 0;

						int[] equipes = new int[2];
						int gfh = 0;
						int gfa = 0;

						int cpt = 0;

						while (dr.Read())
						{
							// The first row read fixes the pair: equipes[0] is its home team and
							// equipes[1] its away team. Later rows may have the sides swapped, so
							// each row is mapped back to this pair rather than to home and away.
							if (cpt == 0)
							{
								equipes[0] = System.Convert.ToInt32(dr["equipe_home"]);
								equipes[1] = System.Convert.ToInt32(dr["equipe_away"]);
							}

							var hwin = System.Convert.ToInt32(dr["home_score"]);
							var awin = System.Convert.ToInt32(dr["away_score"]);

							// A strictly higher home score means the row's home team won: if that
							// team is equipes[0] the win and goals go straight to the first slot;
							// otherwise the home team is equipes[1] and the scores are swapped
							// into the pair's order.
							if (hwin > awin)
							{
								if (equipes[0] == System.Convert.ToInt32(dr["equipe_home"]))
								{
									wh++;
									gfh += hwin;
									gfa += awin;
								}
								else
								{
									wa++;
									gfh += awin;
									gfa += hwin;
								}
							}
							else
							{
								// Equal scores also land in this branch, so a draw is credited as
								// a win to the row's away team. Example: equipes = [A, B] and B
								// hosts A ending 1-1; away A is not equipes[1], so wh rises and
								// gfh and gfa each gain 1.
								if (equipes[1] == System.Convert.ToInt32(dr["equipe_away"]))
								{
									wa++;
									gfh += hwin;
									gfa += awin;
								}
								else
								{
									wh++;
									gfh += awin;
									gfa += hwin;
								}
							}
							cpt++;
						}
						dr.Close();

						// More won matches decides first. Example: A beats B 2-1 at home, then B
						// beats A 2-0 at home: wh = 1, wa = 1, gfh = 2, gfa = 3, so goals pick B.
						// With 3-1 then 2-0 for B, goals are 3-3, gfh > gfa fails and equipes[1],
						// the first row's away team, advances.
						if (wh > wa)
						{
							idEquipeQualifiee = equipes[0];
						}
						else if (wa > wh)
						{
							idEquipeQualifiee = equipes[1];
						}
						else
						{
							// Egalité on va départager via la différence de buts
							if (gfh > gfa)
								idEquipeQualifiee = equipes[0];
							else
								idEquipeQualifiee = equipes[1];
						}
					}
				}

				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				string sMethodName = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherIdEquipeQualifieeDepuisTourPrecedentConference");
				Monitoring.Exception(ex, sMethodName);
			}

			return idEquipeQualifiee;
		}

		/// <summary>
		/// Rechercher l'id de l'équipe qualifiée après un tour
		/// Rechercher selon un groupe
		/// </summary>
		/// <param name="competitionBracket"></param>
		/// <param name="annee"></param>
		/// <returns></returns>
		public static int RechercherIdEquipeQualifieeDepuisTourPrecedentGroupe(CompetitionBracket competitionBracket, short annee, int id_groupe, int id_phase)
		{
			var idEquipeQualifiee = 0;

			try
			{
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				// Same query and tally as the conference lookup above, except that the series is
				// chosen by groupe instead of conference; its rules for draws, equal totals and
				// empty results apply here unchanged.
				using (SQLiteCommand cmd = new SQLiteCommand("SELECT DYN_calendrier.equipe_home, " +
					"DYN_calendrier.equipe_away," +
					//Liste des matchs
					"DYN_playoff_correspondance.id_match," +
					//Résultat des matchs 
					"DYN_resultat.home_score, DYN_resultat.away_score  " +
					"FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match " +
					"AND DYN_playoff_correspondance.id_match IN (SELECT id_match " +
					"FROM DYN_resultat) " +
					"AND DYN_resultat.id_match  = DYN_playoff_correspondance.id_match " +
					"AND DYN_playoff_correspondance.id_competition=@idc " +
					"AND DYN_playoff_correspondance.tour=@tour" +
					" AND DYN_playoff_correspondance.annee=@annee" +
					" AND DYN_playoff_correspondance.id_phase=@phase" +
					" AND DYN_playoff_correspondance.index_match=@index" +
					" AND DYN_playoff_correspondance.groupe=@groupe", conn.Item1))
				{
					// The previous round is located through competitionBracket, while the groupe
					// and phase come from the caller; annee is sent as a 16-bit value like in the
					// other lookups.
					cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = competitionBracket.IdCompetitionPhasePrecedente });
					cmd.Parameters.Add(new SQLiteParameter("@tour", DbType.Int32) { Value = competitionBracket.TourPrecedent });
					cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
					cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
					cmd.Parameters.Add(new SQLiteParameter("@index", DbType.Int32) { Value = competitionBracket.IndexPrecedent });
					cmd.Parameters.Add(new SQLiteParameter("@groupe", DbType.Int32) { Value = id_groupe });

					using (SQLiteDataReader dr = cmd.ExecuteReader())
					{
						int wh = 0;
						int wa = 0;

						int[] equipes = new int[2];
						int gfh = 0;
						int gfa = 0;

						int cpt = 0;

						// When wins and goals are both level, the result is whichever team was
						// away in the first row read; the query has no ORDER BY, so that row is
						// not fixed by the SQL.
						while (dr.Read())
						{
							if (cpt == 0)
							{
								equipes[0] = System.Convert.ToInt32(dr["equipe_home"]);
								equipes[1] = System.Convert.ToInt32(dr["equipe_away"]);
							}

							var hwin = System.Convert.ToInt32(dr["home_score"]);
							var awin = System.Convert.ToInt32(dr["away_score"]);

							if (hwin > awin)
							{
								if (equipes[0] == System.Convert.ToInt32(dr["equipe_home"]))
								{
									wh++;
									gfh += hwin;
									gfa += awin;
								}
								else
								{
									wa++;
									gfh += awin;
									gfa += hwin;
								}
							}
							else
							{
								if (equipes[1] == System.Convert.ToInt32(dr["equipe_away"]))
								{
									wa++;
									gfh += hwin;
									gfa += awin;
								}
								else
								{
									wh++;
									gfh += awin;
									gfa += hwin;
								}
							}
							cpt++;
						}
						dr.Close();

						if (wh > wa)
						{
							idEquipeQualifiee = equipes[0];
						}
						else if (wa > wh)
						{
							idEquipeQualifiee = equipes[1];
						}
						else
						{
							// Egalité on va départager via la différence de buts
							if (gfh > gfa)
								idEquipeQualifiee = equipes[0];
							else
								idEquipeQualifiee = equipes[1];
						}
					}
				}

				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				string sMethodName = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherIdEquipeQualifieeDepuisTourPrecedentGroupe");
				Monitoring.Exception(ex, sMethodName);
			}

			return idEquipeQualifiee;
		}

		/// <summary>
		/// Rechercher l'id de l'équipe qualifiée après un tour
		/// </summary>
		/// <param name="competitionBracket"></param>
		/// <param name="annee"></param>
		/// <returns></returns>
		public static int RechercherIdEquipeQualifieeDepuisTourPrecedent(CompetitionBracket competitionBracket, short annee, int id_phase)
		{
			var idEquipeQualifiee = 0;

			try
			{
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				// Same tally as the two lookups above with no conference or groupe filter: every
				// row of this series index in the previous round of the phase is pooled, so if
				// several conferences share an index_match, all their matches feed one tally built
				// around the first row's pair.
				using (SQLiteCommand cmd = new SQLiteCommand("SELECT DYN_calendrier.equipe_home, " +
					"DYN_calendrier.equipe_away," +
					//Liste des matchs
					"DYN_playoff_correspondance.id_match," +
					//Résultat des matchs 
					"DYN_resultat.home_score, DYN_resultat.away_score  " +
					"FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match " +
					"AND DYN_playoff_correspondance.id_match IN (SELECT id_match " +
					"FROM DYN_resultat) " +
					"AND DYN_resultat.id_match  = DYN_playoff_correspondance.id_match " +
					"AND DYN_playoff_correspondance.id_competition=@idc " +
					"AND DYN_playoff_correspondance.tour=@tour" +
					" AND DYN_playoff_correspondance.annee=@annee" +
					" AND DYN_playoff_correspondance.id_phase=@phase" +
					" AND DYN_playoff_correspondance.index_match=@index", conn.Item1))
				{
					cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = competitionBracket.IdCompetitionPhasePrecedente });
					cmd.Parameters.Add(new SQLiteParameter("@tour", DbType.Int32) { Value = competitionBracket.TourPrecedent });
					cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
					cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
					cmd.Parameters.Add(new SQLiteParameter("@index", DbType.Int32) { Value = competitionBracket.IndexPrecedent });

					using (SQLiteDataReader dr = cmd.ExecuteReader())
					{
						int wh = 0;
						int wa = 0;

						int gfh = 0;
						int gfa = 0;

						int[] equipes = new int[2];
						int cpt = 0;

						// The slot each team takes depends on the first row read, which matters
						// only for equal totals, where equipes[1] is returned.
						while (dr.Read())
						{
							if (cpt == 0)
							{
								equipes[0] = System.Convert.ToInt32(dr["equipe_home"]);
								equipes[1] = System.Convert.ToInt32(dr["equipe_away"]);
							}

							var hwin = System.Convert.ToInt32(dr["home_score"]);
							var awin = System.Convert.ToInt32(dr["away_score"]);

							if (hwin > awin)
							{
								if (equipes[0] == System.Convert.ToInt32(dr["equipe_home"]))
								{
									wh++;
									gfh += hwin;
									gfa += awin;
								}
								else
								{
									wa++;
									gfh += awin;
									gfa += hwin;
								}
							}
							else
							{
								if (equipes[1] == System.Convert.ToInt32(dr["equipe_away"]))
								{
									wa++;
									gfh += hwin;
									gfa += awin;
								}
								else
								{
									wh++;
									gfh += awin;
									gfa += hwin;
								}
							}
							cpt++;
						}
						dr.Close();

						if (wh > wa)
						{
							idEquipeQualifiee = equipes[0];
						}
						else if (wa > wh)
						{
							idEquipeQualifiee = equipes[1];
						}
						else
						{
							// Egalité on va départager via la différence de buts
							if (gfh > gfa)
								idEquipeQualifiee = equipes[0];
							else
								idEquipeQualifiee = equipes[1];
						}
					}
				}

				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				string sMethodName = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherIdEquipeQualifieeDepuisTourPrecedent");
				Monitoring.Exception(ex, sMethodName);
			}

			return idEquipeQualifiee;
		}

		/// <summary>
		/// Rechercher la liste des matchs pour playoffs et qui ne sont pas disputés
		/// </summary>
		/// <param name="id_competition"></param>
		/// <param name="index_match"></param>
		/// <returns></returns>
		public static List<PlayoffsCorrespondance> RechercherMatchPlayoffsNotInResultats(int id_competition, byte index_match, byte tour, short annee, int id_phase)
		{
			var playoffs = new List<PlayoffsCorrespondance>();

			try
			{
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				// Returns the correspondences of one series in one round that have no DYN_resultat
				// row yet; an empty list means every match of that series already has a result, or
				// that the query failed.
				using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_playoff_correspondance WHERE id_match NOT IN (SELECT id_match FROM DYN_resultat) AND DYN_playoff_correspondance.index_match=@index AND annee=@annee AND id_competition=@idc AND tour=@tour AND id_phase=@phase", conn.Item1))
				{
					cmd.Parameters.Add(new SQLiteParameter("@index", DbType.Byte) { Value = index_match });
					cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
					cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = id_competition });
					cmd.Parameters.Add(new SQLiteParameter("@tour", DbType.Byte) { Value = tour });
					cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

					using (SQLiteDataReader dr = cmd.ExecuteReader())
					{
						while (dr.Read())
						{
							// Each row is turned into an object by the PlayoffsCorrespondance
							// constructor reading the current record of the reader.
							playoffs.Add(new PlayoffsCorrespondance(dr));
						}
						dr.Close();
					}
				}

				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				string sMethodName = "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchPlayoffsNotInResultats");
				Monitoring.Exception(ex, sMethodName);
			}

			return playoffs;
		}

		/// <summary>
		/// Rechercher les correspondance par rapport à un tour
		/// </summary>
		/// <param name="id_competition"></param>
		/// <param name="tour"></param>
		/// <param name="annee"></param>
		/// <param name="id_conference"></param>
		/// <param name="id_phase"></param>
		/// <returns></returns>
		public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsEnFonctionDuTour(int id_competition, byte tour, short annee, int id_conference, int id_phase)
		{
			var playoffs = new List<PlayoffsCorrespondance>();
			try
			{
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				// groupe is not filtered, so every group of that conference in the round is
				// returned; ordering by index_match then match_nb keeps the rows of a series next
				// to each other in match_nb order.
				using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_playoff_correspondance WHERE annee=@annee AND tour=@tour AND id_competition=@idc AND conference=@conf AND id_phase=@phase" +
					" ORDER BY index_match ASC, match_nb ASC", conn.Item1))
				{
					cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
					cmd.Parameters.Add(new SQLiteParameter("@tour", DbType.Byte) { Value = tour });
					cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = id_competition });
					cmd.Parameters.Add(new SQLiteParameter("@conf", DbType.Int32) { Value = id_conference });
					cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });

					using (SQLiteDataReader dr = cmd.ExecuteReader())
					{
						while (dr.Read())
						{
							playoffs.Add(new PlayoffsCorrespondance(dr));
						}
						dr.Close();
					}
				}

				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchsPlayoffsEnFonctionDuTour"));
			}

			return playoffs;
		}

		/// <summary>
		/// Rechercher les correspondances triées par tour
		/// </summary>
		/// <param name="id_competition"></param>
		/// <param name="id_phase"></param>
		/// <param name="annee"></param>
		/// <returns></returns>
		public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsTriesParTour(int id_competition, int id_phase, short annee)
		{
			var playoffs = new List<PlayoffsCorrespondance>();
			try
			{
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				// Returns the whole bracket of one phase and year, round by round, then by series
				// and match number; conference and groupe are not filtered, so rows of all of them
				// are interleaved in this order.
				using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_playoff_correspondance WHERE annee=@annee" + 
					" AND id_phase=@phase" + 
					" AND id_competition=@idc" +
					" ORDER BY tour ASC, index_match ASC, match_nb ASC", conn.Item1))
				{
					cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
					cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
					cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = id_competition });

					using (SQLiteDataReader dr = cmd.ExecuteReader())
					{
						while (dr.Read())
						{
							playoffs.Add(new PlayoffsCorrespondance(dr));
						}
						dr.Close();
					}
				}

				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchsPlayoffsTriesParTour"));
			}

			return playoffs;
		}

		/// <summary>
		/// Same ordering as the overload above, narrowed to one conference and one groupe; both
		/// must match exactly, so rows of other groups in the same conference are left out.
		/// </summary>
		public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsTriesParTour(int id_competition, int id_phase, short annee,int conference, int groupe)
		{
			var playoffs = new List<PlayoffsCorrespondance>();
			try
			{
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_playoff_correspondance WHERE annee=@annee" +
					" AND id_phase=@phase" +
					" AND conference=@conf" +
					" AND groupe=@groupe" +
					" AND id_competition=@idc" +
					" ORDER BY tour ASC, index_match ASC, match_nb ASC", conn.Item1))
				{
					cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
					cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
					cmd.Parameters.Add(new SQLiteParameter("@conf", DbType.Int32) { Value = conference });
					cmd.Parameters.Add(new SQLiteParameter("@groupe", DbType.Int32) { Value = groupe });
					cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = id_competition });

					using (SQLiteDataReader dr = cmd.ExecuteReader())
					{
						while (dr.Read())
						{
							playoffs.Add(new PlayoffsCorrespondance(dr));
						}
						dr.Close();
					}
				}

				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchsPlayoffsTriesParTour"));
			}

			return playoffs;
		}

		/// <summary>
		/// Rechercher les correspondances selon un tour et une série (coupe d'europe)
		/// </summary>
		/// <param name="tour"></param>
		/// <param name="id_phase"></param>
		/// <param name="index_match"></param>
		/// <param name="id_competition"></param>
		/// <param name="annee"></param>
		/// <param name="id_conference"></param>
		/// <returns></returns>
		public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsEnFonctionDuTourEtDeLaSerie(byte tour, int id_phase, byte index_match, int id_competition, short annee, int id_conference)
		{
			var playoffs = new List<PlayoffsCorrespondance>();
			try
			{
				var conn = Connexion_Bdd.getCurrentSQLiteConnection();

				// With tour and index_match fixed by the filter, the ORDER BY in practice sorts
				// only by match_nb, returning the matches of one series of one conference in
				// sequence.
				using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_playoff_correspondance " + 
					" WHERE annee=@annee" +
					" AND conference=@conf" +
					" AND id_competition=@idc" + 
					" AND tour=@tour" +
					" AND id_phase=@phase" + 
					" AND index_match=@index" +
					" ORDER BY tour ASC, index_match ASC, match_nb ASC", conn.Item1))
				{
					cmd.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
					cmd.Parameters.Add(new SQLiteParameter("@conf", DbType.Int32) { Value = id_conference });
					cmd.Parameters.Add(new SQLiteParameter("@idc", DbType.Int32) { Value = id_competition });
					cmd.Parameters.Add(new SQLiteParameter("@tour", DbType.Byte) { Value = tour });
					cmd.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = id_phase });
					cmd.Parameters.Add(new SQLiteParameter("@index", DbType.Byte) { Value = index_match });

					using (SQLiteDataReader dr = cmd.ExecuteReader())
					{
						while (dr.Read())
						{
							playoffs.Add(new PlayoffsCorrespondance(dr));
						}
						dr.Close();
					}
				}

				// The list is returned even after a failure, holding whatever rows were read
				// before it.
				if (conn.Item2)
					conn.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchsPlayoffsEnFonctionDuTourEtDeLaSerie"));
			}

			return playoffs;
		}
	}
}
