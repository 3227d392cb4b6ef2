using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;

namespace LibDAO.Statistiques
{
    /// <summary>
    /// Classe permettant la communication avec la table DYN_stat_complementaire
    /// </summary>
    public class StatistiqueComplementaireEquipe_DAO
	{
        /// <summary>
        /// Nom de la classe pour les monitoring
        /// </summary>
		private const string nomClasse = "StatistiqueComplementaireEquipe_DAO";

        /// <summary>
        /// Permet d'insérer des statistiques en base
        /// </summary>
        /// <param name="stat">Les informations à insérer</param>
		public static void InsererEquipe(StatistiqueComplementaireEquipe stat)
		{
			// Creates the team's row for a championship with a streak (serie) of 0. MAJStat only
			// updates existing rows, so this insert must run first.
			try
			{
                // Connexion
                DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();
                // Requete SQL
				using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DYN_stat_complementaire (id_equipe, id_championnat, serie) " +
																					"VALUES(@id_equipe, @id_championnat, 0)", infosConn.Item1))
				{
					// Prepare runs before the parameters are added. They are bound when the
					// command executes.
					cmd.Prepare();
					// IdCompetition is stored in the id_championnat column.
					cmd.Parameters.Add(new SQLiteParameter("@id_championnat", DbType.Int32) { Value = stat.IdCompetition });
					cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = stat.IdEquipe});
					cmd.ExecuteNonQuery();
				}
                // On ferme la connexion
                if (infosConn.Item2)
                    infosConn.Item1.Close();
			}
			catch (Exception e)
			{
				// Insert errors, including one on a row that already exists, are only logged.
				Monitoring.Exception(e,
					nomClasse + " > " +
					MethodInfoHelper.GetCurrentMethod(nameof(InsererEquipe)));
			}
		}

        /// <summary>
        /// Permet de "vider" la table
        /// </summary>
		public static void ViderLaTable()
		{
			// Removes the streak rows of every team and championship.
			try
			{
                // Connexion
                DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();
                // Requete SQL
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_stat_complementaire ", infosConn.Item1))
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
					MethodInfoHelper.GetCurrentMethod(nameof(ViderLaTable)));
			}
		}

        /// <summary>
        /// Permet de mettre en base des infos complémentaires d'une statistique deja en base
        /// </summary>
        /// <param name="stat">Les statistiques à modifier</param>
		public static void MAJStat(StatistiqueComplementaireEquipe stat)
		{
			// Only the streak changes, on the rows matching team and championship. If no row
			// exists yet, nothing is written and no error is raised.
			try
			{
                // Connexion
                DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();
                // Requete SQL
				using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_stat_complementaire SET serie = @serie WHERE id_equipe =@id_equipe AND id_championnat = @id_championnat", infosConn.Item1))
				{
					cmd.Prepare();
					cmd.Parameters.Add(new SQLiteParameter("@id_championnat", DbType.Int32) { Value = stat.IdCompetition});
					cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = stat.IdEquipe });
					// The streak is sent as a 16-bit integer.
					cmd.Parameters.Add(new SQLiteParameter("@serie", DbType.Int16) { Value = stat.Serie });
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
					MethodInfoHelper.GetCurrentMethod(nameof(MAJStat)));
			}
		}

        /// <summary>
        /// Permet de récupérer les statistiques associées à une équipe
        /// </summary>
        /// <param name="id_equipe">Identifiant en base de l'équipe à récupérer</param>
        /// <returns>Une liste contenant les informations statistiques</returns>
        public static List<StatistiqueComplementaireEquipe> RecupererListStatComplementaire(int id_equipe)
		{
			// Holds one entry per championship row of the team. It is empty when the team has none
			// or when the read fails.
			List<StatistiqueComplementaireEquipe> retour = new List<StatistiqueComplementaireEquipe>();
			try
			{
                // Connexion
                DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_stat_complementaire WHERE id_equipe =@id_equipe ", infosConn.Item1))
				{
					cmd.Prepare();
					cmd.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32){ Value = id_equipe });
					using (SQLiteDataReader rdr = cmd.ExecuteReader())
					{
						while (rdr.Read())
						{
							retour.Add(new StatistiqueComplementaireEquipe(rdr));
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
					MethodInfoHelper.GetCurrentMethod(nameof(RecupererListStatComplementaire)));
			}
			return retour;
		}

        /// <summary>
        /// Permet de récupérer toutes les statistiques associées à des équipes
        /// </summary>
        /// <returns>Une liste contenant les informations statistiques</returns>
        public static Dictionary<int, List<StatistiqueComplementaireEquipe>> RecupererListStatComplementaireParEquipe()
        {
            // The key is the team id. The lists keep the reader order.
            Dictionary<int,List<StatistiqueComplementaireEquipe>> retour = new Dictionary<int,List<StatistiqueComplementaireEquipe>>();
            try
            {
                // Connexion
                DatabaseInfos infosConn = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_stat_complementaire ", infosConn.Item1))
                {
                    using (SQLiteDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            StatistiqueComplementaireEquipe stat = new StatistiqueComplementaireEquipe(rdr);
                            // The first row of a team creates its list already holding that row.
                            // Later rows are appended.
                            if (retour.ContainsKey(stat.IdEquipe))
                                retour[stat.IdEquipe].Add(stat);
                            else
                                retour.Add(stat.IdEquipe, new List<StatistiqueComplementaireEquipe> { stat });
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
                // On failure, the teams already grouped are still returned.
                Monitoring.Exception(e,
                    nomClasse + " > " +
                    MethodInfoHelper.GetCurrentMethod(nameof(RecupererListStatComplementaireParEquipe)));
            }
            return retour;
        }
    }
}
