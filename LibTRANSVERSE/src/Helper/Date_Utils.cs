using System;
using System.Globalization;

namespace LibTRANSVERSE.Helper
{
    //semaines du lundi au dimanche, la semaine 1 contient le 1er janvier (numérotées dans l'année civile)
    public static class Date_Utils
    {
        public static int GetWeekNumber(DateTime date)
        {
            return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
        }

        //le lundi de la semaine donnée (pour la semaine 1, il peut tomber en décembre de l'année précédente)
        public static DateTime GetFirstDateOfWeek(int annee, int semaine)
        {
            DateTime premierJanvier = new DateTime(annee, 1, 1);
            return premierJanvier.AddDays(-(((int)premierJanvier.DayOfWeek + 6) % 7) + 7 * (semaine - 1));
        }

        public static int RechercherLeNombreDeJoursDansLeMois(int annee, int mois)
        {
            return DateTime.DaysInMonth(annee, mois);
        }
    }
}
