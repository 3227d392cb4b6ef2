///  ██╗███╗   ██╗████████╗███████╗██████╗ ██╗   ██╗██╗███████╗██╗    ██╗
///  ██║████╗  ██║╚══██╔══╝██╔════╝██╔══██╗██║   ██║██║██╔════╝██║    ██║
///  ██║██╔██╗ ██║   ██║   █████╗  ██████╔╝██║   ██║██║█████╗  ██║ █╗ ██║
///  ██║██║╚██╗██║   ██║   ██╔══╝  ██╔══██╗╚██╗ ██╔╝██║██╔══╝  ██║███╗██║
///  ██║██║ ╚████║   ██║   ███████╗██║  ██║ ╚████╔╝ ██║███████╗╚███╔███╔╝
///  ╚═╝╚═╝  ╚═══╝   ╚═╝   ╚══════╝╚═╝  ╚═╝  ╚═══╝  ╚═╝╚══════╝ ╚══╝╚══╝ 
///



#region USING

using System;
using System.Collections.Generic;

#endregion

namespace LibSVC
{
    /// <summary>
    /// Thin service layer over the interview DAO: each method passes its arguments straight through
    /// and returns the DAO's result unchanged.
    /// </summary>
    public class Interview_SVC
    {

        /// <summary>
        /// Appelle la fonction "Persister" du DAO
        /// </summary>
        /// <param name="interview"></param>
        public static bool persisterInterview(LibMETIER.Journal.Interview interview)
        {
            // The returned flag is whatever the DAO reports for the save; this method adds no
            // checks of its own.
            return LibDAO.Journals.Interview_DAO.persisterInterview(interview);
        }


        /// <summary>
        ///  recuperation des Interviews (sans les nouvelles nouvelles) dans un championnat entre deux dates
        /// </summary>
        /// <param name="dateDeDepart"></param>
        /// <param name="dateDeFin"></param>
        /// <param name="id_championnat"></param>
        /// <returns></returns>
        public static List<LibMETIER.Journal.Interview> recupererInterviewChampionnatEntreDeuxDates(DateTime dateDeDepart, DateTime dateDeFin, int id_championnat)
        {
            // Date bounds and the championship filter are applied entirely by the DAO query.
            return LibDAO.Journals.Interview_DAO.recupererInterviewChampionnatEntreDeuxDates(dateDeDepart, dateDeFin, id_championnat);
        }
    }
}
