/*
 * Looks up the playoff correspondence entries of one series (one round, phase, competition and
 * year) whose games have no result yet, and returns them as PlayoffsCorrespondance objects.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

using LibBDD;
using LibMETIER.Classements;
using LibTRANSVERSE.Helper;

namespace LibDAO.Calendriers
{
    public class ChampionnatRegulier_Calendrier_DAO
    {
        const string nomClasse = "ChampionnatRegulier_Calendrier_DAO";

        /// <summary>
        /// A game counts as unplayed when its id_match is absent from DYN_resultat, and id_champ
        /// fills the id_competition condition. More is appended verbatim after the last condition,
        /// so it must be SQL that can follow the WHERE clause, such as an extra AND condition or an
        /// ORDER BY. The list exists before the try, so on error the caller gets the entries read
        /// so far, possibly none.
        /// </summary>
        public static List<PlayoffsCorrespondance> RechercherMatchPlayoffsNotInResultats(int id_champ, int tour, int annee, int index_match, int id_phase, string More)
        {
            List<PlayoffsCorrespondance> liste_retour = new List<PlayoffsCorrespondance>();
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand cmd3 = new SQLiteCommand("SELECT *  FROM DYN_playoff_correspondance WHERE DYN_playoff_correspondance.id_match NOT IN (SELECT id_match FROM DYN_resultat) AND DYN_playoff_correspondance.id_phase=@id_phase AND DYN_playoff_correspondance.id_competition=@id_competition AND DYN_playoff_correspondance.tour=@tour AND DYN_playoff_correspondance.annee=@annee AND DYN_playoff_correspondance.index_match=@index_match " + More + ""
                    , dbi.Item1))
                {
                    cmd3.Parameters.AddWithValue("@id_phase", id_phase);
                    cmd3.Parameters.AddWithValue("@id_competition", id_champ);
                    cmd3.Parameters.AddWithValue("@tour", tour);
                    cmd3.Parameters.AddWithValue("@annee", annee);
                    cmd3.Parameters.AddWithValue("@index_match", index_match);
                    using (SQLiteDataReader reader = cmd3.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            liste_retour.Add(new PlayoffsCorrespondance(reader));

                        }
                        reader.Close();
                    }
                }
                if (dbi.Item2)
                    dbi.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "ChampionnatRegulier_Calendrier_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherMatchPlayoffsNotInResultats"));
            }
            return liste_retour;

        }
    }
}
