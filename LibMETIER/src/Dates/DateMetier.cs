using System;

namespace LibMETIER.Dates
{
    // Dates stockées en base : nombre de secondes depuis le 01/01/1970.
    public static class DateMetier
    {
        private static readonly DateTime ORIGINE = new DateTime(1970, 1, 1);

        public static int RechercherNombreSecondesDansLaDate(DateTime date)
        {
            return (int)(date - ORIGINE).TotalSeconds;
        }

        public static DateTime RechercherDateDepuisSecondes(int secondes)
        {
            return ORIGINE.AddSeconds(secondes);
        }

        public static DateTime CreerCopieDate(this DateTime date)
        {
            return new DateTime(date.Ticks);
        }
    }
}
