/*
 * Finds the competition a phase belongs to by reading id_competition from STA_competition_phase
 * for one phase id. It returns 0 when the phase does not exist or the query fails.
 */
using System;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Competitions.Regles;
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions;

namespace LibDAO.Competitions.Regles
{
    public class Phases_DAO
    {
        #region METHODES

        private const string nomClasse = "Phases_DAO";

		public static int RechercherIdCompetitionDepuisIdPhase(int id_phase)
		{
			int idCompetition = 0;
			try
			{
				DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT id_competition FROM STA_competition_phase WHERE id=@id_phase", dbInfos.Item1))
				{
					command.Prepare();
					
					command.Parameters.Add(new SQLiteParameter("@id_phase", DbType.Int32) { Value = id_phase });

					// ExecuteScalar returns null when no row matches, and Convert.ToInt32(null)
					// gives 0, so an unknown phase id yields 0 rather than an exception.
					idCompetition = Convert.ToInt32(command.ExecuteScalar());
				}

				if (dbInfos.Item2)
					dbInfos.Item1.Close();
			}
			catch (Exception ex)
			{
				// Errors are logged and the initial 0 is returned, the same value as for a missing
				// phase.
				Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherIdCompetitionDepuisIdPhase"));
			}

			return idCompetition;
		}

		#endregion

	}

}
