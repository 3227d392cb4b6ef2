/*
 * Loads the DYN_stat rows of the given matches from SQLite and turns them into
 * StatistiquesMoyennes objects. Both methods build the same match_id filter, run one query on the
 * current connection and keep only rows whose minute is above zero. The first method merges rows
 * per player and passes the phase ordre. The second keeps one object per row. Errors are logged
 * through Monitoring, and the list built so far is returned.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibTRANSVERSE.Helper;
using LibMETIER.Statistiques;
using LibMETIER.Calendrier;

namespace LibDAO.Statistiques
{
    public class GererRecompenses_DAO
    {
        private const string nomClasse = "GererRecompenses_DAO";

        /// <summary>
        /// Initialisation des stats qu'on va utiliser pour gérer les MVP
        /// </summary>
        public static List<StatistiquesMoyennes> InitialisationListStat(List<CalendrierMatch> listMatch)
        {
            List<StatistiquesMoyennes> tempListStat = new List<StatistiquesMoyennes>();

            try
            {
                var dbCurrentConnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                // For match ids 4 and 7 the loop yields "AND match_id IN ( 4 ,7)": each id gets a
                // leading space, and each id after the first also gets a comma. An empty list
                // gives "IN ()", which SQLite treats as matching no row.
                string strMatch = "AND match_id IN (";
                for (int i = 0; i < listMatch.Count; i++)
                {
                    strMatch += " ";
                    if (i > 0)
                    {
                        strMatch += ",";
                    }
                    strMatch += listMatch[i].IdMatch;
                }
                strMatch += ")";

                using (SQLiteCommand command = new SQLiteCommand("SELECT DYN_stat.*, STA_competition_phase.ordre FROM DYN_stat, STA_competition_phase " +
                    "ON STA_competition_phase.id=DYN_stat.id_phase WHERE minute >0 " + strMatch, dbCurrentConnexion.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The ordre comes from the joined STA_competition_phase row and is
                            // passed with the row to the constructor or to Update.
                            byte ordre = Convert.ToByte(reader["ordre"]);
                            int idJoueur = Convert.ToInt32(reader["id_joueur"]);
                            // This search keeps one entry per id_joueur. A player's first row
                            // creates the entry, and later rows are folded into it by Update.
                            int index = tempListStat.FindIndex(u => u.Id_joueur == idJoueur);
                            if (index > -1)
                            {
                                tempListStat[index].Update(reader, ordre);
                            }
                            else
                            {
                                tempListStat.Add(new StatistiquesMoyennes(reader, ordre));
                            }
                        }
                        reader.Close();
                    }
                }

                // The connection is closed only when the second tuple item from
                // getCurrentSQLiteConnection is true. Otherwise it is left open.
                if (dbCurrentConnexion.Item2)
                    dbCurrentConnexion.Item1.Close();
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown, so callers get whatever entries were
                // added before the failure.
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InitialisationListStat");
                Monitoring.Exception(ex, nomMethode);
            }

            return tempListStat;
        }

        /// <summary>
        /// Initialisation des stats qu'on va utiliser pour gérer les MVP
        /// </summary>
        public static List<StatistiquesMoyennes> InitialisationListStatAvecToutesLesStats(List<CalendrierMatch> listMatch)
        {
            List<StatistiquesMoyennes> tempListStat = new List<StatistiquesMoyennes>();

            try
            {
                var dbCurrentConnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                string strMatch = "AND match_id IN (";
                for (int i = 0; i < listMatch.Count; i++)
                {
                    strMatch += " ";
                    if (i > 0)
                    {
                        strMatch += ",";
                    }
                    strMatch += listMatch[i].IdMatch;
                }
                strMatch += ")";

                // There is no phase join and no grouping, so each row becomes its own entry with
                // an ordre of 0, and a player may appear several times.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_stat WHERE minute >0 " + strMatch, dbCurrentConnexion.Item1))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            tempListStat.Add(new StatistiquesMoyennes(reader, 0));
                        }
                        reader.Close();
                    }
                }

                if (dbCurrentConnexion.Item2)
                    dbCurrentConnexion.Item1.Close();
            }
            catch (Exception ex)
            {
                string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InitialisationListStatAvecToutesLesStats");
                Monitoring.Exception(ex, nomMethode);
            }

            return tempListStat;
        }
    }
}
