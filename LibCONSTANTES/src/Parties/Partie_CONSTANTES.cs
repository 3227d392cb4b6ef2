/*
 * Season settings: the game year, two static DateTime markers, the month the season starts, and
 * byte codes for full and light database types.
 */
using System;

namespace LibCONSTANTES.Parties
{
    public class Partie_CONSTANTES
    {
        public const int ANNEE_DU_JEU = 2019;

		public static DateTime DATE_FIN_SAISON = new DateTime(2015, 6, 25);

		public static DateTime DATE_LIMITE_PIRATAGE = new DateTime(2019, 2, 1);

		public const byte MOIS_DEBUT_SAISON = 7;

		// TYPES DATABASES
		public const byte TYPE_DATABASE_FULL = 0;
        public const byte TYPE_DATABASE_LIGHT = 1;
    }
}
