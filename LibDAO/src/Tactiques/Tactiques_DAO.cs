/*
 * Stores and loads a team's collective tactics, its players' individual tactics, its formation and
 * its lineup rows in SQLite, and sets the id_equipe_disposition column of a player row. Most
 * writes follow one pattern: count the rows for the key, then run UPDATE if one exists or INSERT
 * if none does; lineup rows use an Id of 0 to mean new instead. PersisterLesTactiques and
 * PersisterCompositions begin a transaction through Connexion_Bdd and call PersisterTactique or
 * PersisterComposition for each item. Each method closes the connection only when the
 * DatabaseInfos flag is set. Every error is logged through Monitoring.Exception and swallowed, so
 * reads then return null, 0 or the rows gathered so far.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Tactiques;
using LibTRANSVERSE.Helper;

namespace LibDAO.Tactiques
{
	public class Tactiques_DAO
	{
		private const string nomClasse = "Tactiques_DAO";

		/// <summary>
		/// Returns null when the team has no collective row or when any step fails; otherwise the
		/// collective row builds the object, and every individual row for the same team is added to
		/// its IndividualTactics.
		/// </summary>
		public static TactiqueEquipe RechercherLesTactiquesDeLEquipe(int id_equipe)
		{
			TactiqueEquipe tactiqueEquipe = null;
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand sQLiteCommand = new SQLiteCommand("SELECT * FROM DYN_tactics_collective WHERE id_equipe=" + id_equipe, infosDb.Item1))
				{
					using (SQLiteDataReader sQLiteDataReader = sQLiteCommand.ExecuteReader())
					{
						// Only the first collective row for the team is read; any further rows
						// with the same id_equipe are ignored.
						if (sQLiteDataReader.Read())
						{
							tactiqueEquipe = new TactiqueEquipe(sQLiteDataReader);
							// This second query runs while the outer reader is still open on the
							// same connection; a team with no individual rows simply gets nothing
							// added.
							using (SQLiteCommand sQLiteCommand2 = new SQLiteCommand("SELECT * FROM DYN_tactiques_indiv WHERE id_equipe=" + id_equipe, infosDb.Item1))
							{
								using (SQLiteDataReader sQLiteDataReader2 = sQLiteCommand2.ExecuteReader())
								{
									while (sQLiteDataReader2.Read())
									{
										tactiqueEquipe.IndividualTactics.Add(new TactiqueJoueur(sQLiteDataReader2));
									}
									sQLiteDataReader2.Close();
								}
							}
						}
						sQLiteDataReader.Close();
					}
				}
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Tactiques_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLesTactiquesDeLEquipe"));
			}
			return tactiqueEquipe;
		}

		/// <summary>
		/// Convert.ToByte turns the null that ExecuteScalar yields for a missing row into 0, while
		/// a DBNull or a value above 255 throws and is caught, so those cases also return 0.
		/// </summary>
		public static byte RechercherFormationDeLEquipe(int id_equipe)
		{
			byte result = 0;
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand sQLiteCommand = new SQLiteCommand("SELECT formation FROM DYN_formation WHERE id_equipe=" + id_equipe, infosDb.Item1))
				{
					result = Convert.ToByte(sQLiteCommand.ExecuteScalar());
				}
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Tactiques_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherFormationDeLEquipe"));
			}
			return result;
		}

		/// <summary>
		/// Upserts the team's collective tactics keyed on IdEquipe and, unless
		/// persist_only_collective is true, each player's tactics through PersisterTactique, all
		/// between CommencerTransaction and CommiterTransaction.
		/// </summary>
		public static void PersisterLesTactiques(TactiqueEquipe tactics, bool persist_only_collective)
		{
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				SQLiteTransaction st = Connexion_Bdd.CommencerTransaction();
				using (SQLiteCommand sQLiteCommand = new SQLiteCommand("SELECT COUNT(*) FROM DYN_tactics_collective WHERE id_equipe=" + tactics.IdEquipe, infosDb.Item1))
				{
					// A count above zero means the team already has a row, which is updated in
					// place; the SET list covers the same columns as the INSERT except id_equipe,
					// which serves as the key in WHERE.
					if (Convert.ToInt32(sQLiteCommand.ExecuteScalar()) > 0)
					{
						using (SQLiteCommand sQLiteCommand2 = new SQLiteCommand("UPDATE DYN_tactics_collective "
						                                                        + " SET stop_fastbreaks=@stop, percentage_2pts=@two, percentage_3pts=@three, percentage_drive=@drive, percentage_inside=@inside, changes_on_screens=@screens, type_formation=@typeFormation, duree_possession=@duree "
						                                                        + " WHERE id_equipe=" + tactics.IdEquipe, infosDb.Item1))
						{
							sQLiteCommand2.Prepare();
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@stop", DbType.Boolean) {Value = tactics.StopFastBreaks});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@two", DbType.Single) {Value = tactics.Percentage2pts});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@three", DbType.Single) {Value = tactics.Percentage3pts});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@drive", DbType.Single) {Value = tactics.PercentageDrive});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@inside", DbType.Single) {Value = tactics.PercentageInside});
							// Changes on screens are kept in a single text column, as the string
							// produced by ChangesOnScreensToString.
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@screens", DbType.String) {Value = tactics.ChangesOnScreensToString()});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@typeFormation", DbType.Byte) {Value = tactics.TypeFormation});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@duree", DbType.Byte) {Value = tactics.DureePossession});
							sQLiteCommand2.ExecuteNonQuery();
						}
						// The individual loop appears in both branches so that player tactics are
						// written after the collective row, whether that row was updated or
						// inserted.
						if (!persist_only_collective)
						{
							for (int i = 0; i < tactics.IndividualTactics.Count; i++)
							{
								PersisterTactique(tactics.IndividualTactics[i]);
							}
						}
					}
					else 
					{
						// Here id_equipe goes in as a parameter value, whereas the update branch
						// places it in the WHERE clause.
						using (var sQLiteCommand2 = new SQLiteCommand("INSERT INTO DYN_tactics_collective "
						                                              + " (id_equipe, stop_fastbreaks, percentage_2pts, percentage_3pts, percentage_drive, percentage_inside, changes_on_screens, type_formation, duree_possession) "
						                                              + " VALUES (@id_equipe, @stop, @two, @three, @drive, @inside, @screens, @typeFormation, @duree)", infosDb.Item1))
						{
							sQLiteCommand2.Prepare();
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) {Value = tactics.IdEquipe});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@stop", DbType.Boolean) {Value = tactics.StopFastBreaks});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@two", DbType.Single) {Value = tactics.Percentage2pts});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@three", DbType.Single) {Value = tactics.Percentage3pts});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@drive", DbType.Single) {Value = tactics.PercentageDrive});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@inside", DbType.Single) {Value = tactics.PercentageInside});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@screens", DbType.String) {Value = tactics.ChangesOnScreensToString()});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@typeFormation", DbType.Byte) {Value = tactics.TypeFormation});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@duree", DbType.Byte) {Value = tactics.DureePossession});
							sQLiteCommand2.ExecuteNonQuery();
						}
						if (!persist_only_collective)
						{
							for (int i = 0; i < tactics.IndividualTactics.Count; i++)
							{
								PersisterTactique(tactics.IndividualTactics[i]);
							}
						}
					}
				}
				// Reached only when every statement above succeeded; an exception jumps to the
				// catch and this commit is not called.
				Connexion_Bdd.CommiterTransaction(st);
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Tactiques_DAO > " + MethodInfoHelper.GetCurrentMethod("PersisterLesTactiques"));
			}
		}

		/// <summary>
		/// Upserts one player's tactics keyed on the pair of IdEquipe and IdJoueur, inside its own
		/// CommencerTransaction and CommiterTransaction; PersisterLesTactiques calls it once for
		/// each entry of IndividualTactics.
		/// </summary>
		public static void PersisterTactique(TactiqueJoueur tactic)
		{
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				SQLiteTransaction st = Connexion_Bdd.CommencerTransaction();
				using (SQLiteCommand sQLiteCommand = new SQLiteCommand("SELECT COUNT(*) FROM DYN_tactiques_indiv WHERE id_equipe=" + tactic.IdEquipe + " AND id_joueur=" + tactic.IdJoueur, infosDb.Item1))
				{
					// A count above zero means the pair already has a row; the update leaves both
					// ids as they are and rewrites pressing, offensive rebound and the four shot
					// authorisations.
					if (Convert.ToInt32(sQLiteCommand.ExecuteScalar()) > 0)
					{
						using (SQLiteCommand sQLiteCommand2 = new SQLiteCommand("UPDATE DYN_tactiques_indiv "
						                                                        + " SET pressing=@pressing, offensive_rebound=@rebound, authorization_3pts=@three, authorization_2pts=@two, authorization_inside=@inside, authorization_drive=@drive "
						                                                        + " WHERE id_equipe=" + tactic.IdEquipe + " AND id_joueur=" + tactic.IdJoueur, infosDb.Item1))
						{
							sQLiteCommand2.Prepare();
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@pressing", DbType.Single) {Value = tactic.DefensivePressing});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@rebound", DbType.Byte) {Value = tactic.OffensiveRebound});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@three", DbType.Boolean) {Value = tactic.Authorization3pts});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@two", DbType.Boolean) {Value = tactic.Authorization2pts});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@inside", DbType.Boolean) {Value = tactic.AuthorizationInside});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@drive", DbType.Boolean) {Value = tactic.AuthorizationDrive});
							sQLiteCommand2.ExecuteNonQuery();
						}
					}
					else 
					{
						// On insert the two ids are written straight into the VALUES list, and the
						// six tactic values are passed as parameters.
						using (SQLiteCommand sQLiteCommand2 = new SQLiteCommand("INSERT INTO DYN_tactiques_indiv "
						                                                        + " (id_joueur, id_equipe, pressing, offensive_rebound, authorization_3pts, authorization_2pts, authorization_inside, authorization_drive) "
						                                                        + " VALUES (" + tactic.IdJoueur + ", " + tactic.IdEquipe + ", @pressing, @rebound, @three, @two, @inside, @drive)", infosDb.Item1))
						{
							sQLiteCommand2.Prepare();
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@pressing", DbType.Single) {Value = tactic.DefensivePressing});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@rebound", DbType.Byte) {Value = tactic.OffensiveRebound});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@three", DbType.Boolean) {Value = tactic.Authorization3pts});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@two", DbType.Boolean) {Value = tactic.Authorization2pts});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@inside", DbType.Boolean) {Value = tactic.AuthorizationInside});
							sQLiteCommand2.Parameters.Add(new SQLiteParameter("@drive", DbType.Boolean) {Value = tactic.AuthorizationDrive});
							sQLiteCommand2.ExecuteNonQuery();
						}
					}
				}
				Connexion_Bdd.CommiterTransaction(st);
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Tactiques_DAO > " + MethodInfoHelper.GetCurrentMethod("PersisterTactique"));
			}
		}

		/// <summary>
		/// Removes every lineup row for the team in DYN_composition; rows in the tactics tables are
		/// not touched.
		/// </summary>
		public static void SupprimerLaCompositionDUneEquipe(int id_equipe)
		{
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand sQLiteCommand = new SQLiteCommand("DELETE FROM DYN_composition WHERE id_equipe=" + id_equipe, infosDb.Item1))
				{
					sQLiteCommand.ExecuteNonQuery();
				}
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Tactiques_DAO > " + MethodInfoHelper.GetCurrentMethod("SupprimerLaCompositionDUneEquipe"));
			}
		}

		public static void SupprimerLaCompositionPourUnJoueur(int idj, int id_equipe)
		{
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				string text = string.Empty;
				// A team id of zero or below drops the team filter: idj=7 with id_equipe=0 deletes
				// player 7 from every lineup, while id_equipe=3 adds AND id_equipe=3 and affects
				// only that team.
				if (id_equipe > 0)
				{
					text = " AND id_equipe=" + id_equipe;
				}
				using (SQLiteCommand sQLiteCommand = new SQLiteCommand("DELETE FROM DYN_composition WHERE id_joueur=" + idj + text, infosDb.Item1))
				{
					sQLiteCommand.ExecuteNonQuery();
				}
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Tactiques_DAO > " + MethodInfoHelper.GetCurrentMethod("SupprimerLaCompositionPourUnJoueur"));
			}
		}

		/// <summary>
		/// An Id of 0 marks a lineup row that is not stored yet: it is inserted and receives an id;
		/// any other Id updates the row with that id.
		/// </summary>
		public static void PersisterComposition(CompositionEquipe composition)
		{
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				if (composition.Id == 0)
				{
					// Passing NULL for id lets SQLite assign the row id, which last_insert_rowid
					// then reads back into composition.Id, so a later call on the same object
					// updates the row instead of inserting a duplicate.
					using (SQLiteCommand sQLiteCommand = new SQLiteCommand("INSERT INTO DYN_composition"
					                                                       + " (id, id_joueur, poste, id_equipe, tactique, temps_jeu, role)"
					                                                       + " VALUES(NULL, @id_joueur, @poste, @id_equipe, @tactique, @temps_jeu, @role)", infosDb.Item1))
					{
						sQLiteCommand.Prepare();
						sQLiteCommand.Parameters.Add(new SQLiteParameter("@temps_jeu", DbType.Int32) {Value = composition.TempsJeu});
						sQLiteCommand.Parameters.Add(new SQLiteParameter("@tactique", DbType.Byte) {Value = composition.Tactique});
						sQLiteCommand.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) {Value = composition.IdEquipe});
						sQLiteCommand.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) {Value = composition.IdJoueur});
						sQLiteCommand.Parameters.Add(new SQLiteParameter("@poste", DbType.Byte) {Value = composition.Poste});
						sQLiteCommand.Parameters.Add(new SQLiteParameter("@role", DbType.Byte) {Value = composition.Role});
						sQLiteCommand.ExecuteNonQuery();
					}
					using (SQLiteCommand sQLiteCommand2 = new SQLiteCommand("select last_insert_rowid()", infosDb.Item1))
					{
						composition.Id = Convert.ToInt32(sQLiteCommand2.ExecuteScalar());
					}
				}
				else
				{
					// The update rewrites position, team, tactic, playing time and role for the
					// row with this Id; the id_joueur column is not in the SET list and keeps its
					// stored value.
					using (SQLiteCommand sQLiteCommand = new SQLiteCommand("UPDATE DYN_composition SET poste=@poste, id_equipe=@id_equipe, tactique=@tactique, temps_jeu=@temps_jeu, "
					                                                       + "role=@role "
					                                                       + " WHERE id=" + composition.Id, infosDb.Item1))
					{
						sQLiteCommand.Prepare();
						sQLiteCommand.Parameters.Add(new SQLiteParameter("@temps_jeu", DbType.Int32) {Value = composition.TempsJeu});
						sQLiteCommand.Parameters.Add(new SQLiteParameter("@tactique", DbType.Byte) {Value = composition.Tactique});
						sQLiteCommand.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) {Value = composition.IdEquipe});
						sQLiteCommand.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) {Value = composition.IdJoueur});
						sQLiteCommand.Parameters.Add(new SQLiteParameter("@poste", DbType.Byte) {Value = composition.Poste});
						sQLiteCommand.Parameters.Add(new SQLiteParameter("@role", DbType.Byte) {Value = composition.Role});
						sQLiteCommand.ExecuteNonQuery();
					}
				}
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Tactiques_DAO > " + MethodInfoHelper.GetCurrentMethod("PersisterComposition"));
			}
		}

		/// <summary>
		/// Returns the number of lineup rows for the team, or 0 when the query fails.
		/// </summary>
		public static int RechercherLeNombreDeJoueursDansLaComposition(int id_equipe)
		{
			int num = 0;
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand sQLiteCommand = new SQLiteCommand("SELECT COUNT(*) FROM DYN_composition WHERE id_equipe=" + id_equipe, infosDb.Item1))
				{
					num = Convert.ToInt32(sQLiteCommand.ExecuteScalar());
				}
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Tactiques_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeJoueursDansLaComposition"));
			}
			return num;
		}

		/// <summary>
		/// The query has no ORDER BY, so rows come back in whatever order SQLite returns them;
		/// after an error, only the rows read before it are returned.
		/// </summary>
		public static List<CompositionEquipe> RechercherLesJoueursDeLaComposition(int id_equipe)
		{
			List<CompositionEquipe> list = new List<CompositionEquipe>();
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand sQLiteCommand = new SQLiteCommand("SELECT * FROM DYN_composition WHERE id_equipe=" + id_equipe, infosDb.Item1))
				{
					using (SQLiteDataReader sQLiteDataReader = sQLiteCommand.ExecuteReader())
					{
						while (sQLiteDataReader.Read())
						{
							list.Add(new CompositionEquipe(sQLiteDataReader));
						}
						sQLiteDataReader.Close();
					}
				}
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Tactiques_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLesJoueursDeLaComposition"));
			}
			return list;
		}

		/// <summary>
		/// Saves the entries in list order inside one transaction, inserting those with an Id of 0
		/// and updating the rest; an empty list begins and commits the transaction with no
		/// statements in between.
		/// </summary>
		public static void PersisterCompositions(List<CompositionEquipe> composition)
		{
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				SQLiteTransaction st = Connexion_Bdd.CommencerTransaction();
				for (int i = 0; i < composition.Count; i++)
				{
					PersisterComposition(composition[i]);
				}
				Connexion_Bdd.CommiterTransaction(st);
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Tactiques_DAO > " + MethodInfoHelper.GetCurrentMethod("PersisterCompositions"));
			}
		}

		/// <summary>
		/// Writes id_equipe into the player's id_equipe_disposition column, finding the row by
		/// joueur.EtatCivil.IdJoueur; an id with no matching row changes nothing.
		/// </summary>
		public static void MettreUnJoueurADispositionDUneEquipe(Joueur joueur, int id_equipe)
		{
			try
			{
				DatabaseInfos infosDb = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand sQLiteCommand = new SQLiteCommand("UPDATE DYN_joueur SET id_equipe_disposition=@id_equipe WHERE joueur_id=@id_joueur", infosDb.Item1))
				{
					sQLiteCommand.Prepare();
					sQLiteCommand.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) {Value = joueur.EtatCivil.IdJoueur});
					sQLiteCommand.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) {Value = id_equipe});
					sQLiteCommand.ExecuteNonQuery();
				}
				if (infosDb.Item2) infosDb.Item1.Close();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, "Tactiques_DAO > " + MethodInfoHelper.GetCurrentMethod("MettreUnJoueurADispositionDUneEquipe"));
			}
		}
	}
}
