using System;

using LibDAO;
using LibMEMOIRE.Partie;

namespace LibSVC
{
    /// <summary>
    /// Classe regroupant les méthodes liées à la gestion des dates
    /// </summary>
    public class Date_SVC
    {
        /// <summary>
        /// Méthode qui met à jour la date dans la base de donnée ( D'abord la date est mise à jour en base de donnée puis dans le mémoire du jeu )
        /// </summary>
        /// <param name="date_jour">Le nouveau jour</param>
        /// <param name="date_mois">Le nouveau mois</param>
        /// <param name="date_annee">La nouvelle année</param>
        public static void MiseAJourDeLaDate(byte date_jour, byte date_mois, short date_annee)
        {
            try
            {
                Date_DAO dao = new Date_DAO();

                dao.MiseAJourDeLaDate(date_jour, date_mois, date_annee);

                // The hour is fixed at 1:00 so the stored time of day is always the same. An
                // invalid day, month or year throws here after the database has already been
                // written.
                Partie_Memoire.DateActuelle = new DateTime(date_annee, date_mois, date_jour, 1, 0, 0);
            }
            catch
            {
                // The exception is rethrown unchanged to the caller.
                throw;
            }
        }

        public static void MiseAJourDeLaDate(DateTime d)
        {
            try
            {
                Date_DAO dao = new Date_DAO();

                // Casting each part to byte or short fits the DAO signature; day and month always
                // fit in a byte.
                dao.MiseAJourDeLaDate((byte)d.Day, (byte)d.Month, (short)d.Year);

                Partie_Memoire.DateActuelle = new DateTime((short)d.Year, (byte)d.Month, (byte)d.Day, 1, 0, 0);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Méthode permettant de récupérer la date dans la base de donnée
        /// </summary>
        /// <returns>DateTime</returns>
        public static DateTime RecupererLaDate()
        {
            return new Date_DAO().RecupererLaDate();
        }
    }
}
