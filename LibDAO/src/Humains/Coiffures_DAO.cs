/*
 * Loads the whole STA_coiffures table into a list of Coiffure objects, each built from the current
 * reader row together with the open connection. An empty table gives an empty list, and after a
 * logged failure the list holds whatever was read before it.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Humains;
using LibTRANSVERSE.Helper;

namespace LibDAO.Humains
{
    public class Coiffures_DAO
	{
		private const string nomClasse = "Coiffures_DAO";

        public static List<Coiffure> RechercherToutesLesCoiffures()
		{
			List<Coiffure> liste_coiffure = new List<Coiffure>();
            try
            {
                DatabaseInfos sqlite_connexion = Connexion_Bdd.getCurrentSQLiteConnection();

                string query = "SELECT * FROM STA_coiffures";
                using (SQLiteCommand cmd = new SQLiteCommand(query, sqlite_connexion.Item1))
                {
                    using (SQLiteDataReader rdr = cmd.ExecuteReader())
                    {
                        while(rdr.Read())
                        {
                            // The connection is handed over while this reader is still open on it,
                            // before any reset at the end of the method.
                            liste_coiffure.Add(new Coiffure(rdr, sqlite_connexion.Item1));
                        }
                        rdr.Close();
                    }
                }

                if (sqlite_connexion.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesCoiffures"));
            }
			return liste_coiffure;
		}
    }
}
