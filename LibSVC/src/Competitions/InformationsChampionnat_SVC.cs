/*
 * Passes competition and league information requests straight through to
 * InformationsChampionnat_DAO, adding no logic of its own except the deletion cutoff. It looks up
 * one item by id, lists or counts a competition's items, posts a league message, and deletes
 * league information. No state is kept between calls.
 */
using System;
using LibMETIER.Competitions;
using System.Collections.Generic;
using LibDAO.Competitions;

namespace LibSVC.Competitions
{
    public class InformationsChampionnat_SVC
    {
        public static InformationChampionnat RechercherInformationCompetitionParId(int id)
        {
            return InformationsChampionnat_DAO.RechercherInformationCompetitionParId(id);
        }

        public static List<InformationChampionnat> RechercherLesInformationsCompetition(int _idCompetition)
        {
            return InformationsChampionnat_DAO.RechercherLesInformationsCompetition(_idCompetition);
        }
        
		public static Int32 RechercherLeNombreDInformationsDeLaCompetition(Int32 id_competition)
		{
			return InformationsChampionnat_DAO.RechercherLeNombreDInformationsDeLaCompetition(id_competition);
		}

        /// <summary>
        /// Any numeric field not supplied goes to the DAO as 0, type as 5 and info10 as an empty
        /// string.
        /// </summary>
        public static void envoyerInformationLigue(DateTime date, int ligue_id, String sujet, Int32 type = 5, Int32 info1 = 0, Int32 info2 = 0, Int32 info3 = 0, Int32 info4 = 0, Int32 info5 = 0, Int32 info6 = 0, Int32 info7 = 0, Int32 info8 = 0, Int32 info9 = 0, String info10="")
        {
            InformationsChampionnat_DAO.envoyerInformationLigue(date, ligue_id, sujet, type, info1, info2, info3, info4, info5, info6, info7, info8, info9,info10);
        }

        /// <summary>
        /// Deletes league news using a cutoff 25 days before the given date.
        /// </summary>
        public static void SupprimerInfosLigue(DateTime dateTime)
        {
            // For example, a dateTime on day 30 of a month becomes day 5 of that same month.
            new InformationsChampionnat_DAO().SupprimerInfosLigue(dateTime.AddDays(-25));
        }

    }
}
