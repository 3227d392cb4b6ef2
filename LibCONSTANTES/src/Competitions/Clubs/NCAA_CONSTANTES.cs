/*
 * Sets the college tournament settings: phase codes, regular-season match count, RPI home and away
 * weights, and the March Madness round codes. Two lookups work from a round code: one gives how
 * many matches the round has, the other gives the next round. Round codes run from 1 (32 matches)
 * to 6 (final), and 100 marks the conference stage.
 */
namespace LibCONSTANTES.Competitions.Clubs
{
    public class NCAA_CONSTANTES
    {
        public const int PHASE_PLAYOFFS = 1;
        public const int PHASE_MARCH_MADNESS = 2;

        public const int NOMBRE_MATCHS_PHASE1 = 12;


        /// <summary>
        /// The home and away weights add up to 2, so an away win counts more than twice as much as
        /// a home win.
        /// </summary>
        public const float RPI_COEFICIENT_VICTOIRE_DOMICILE = 0.6f;
        public const float RPI_COEFICIENT_VICTOIRE_EXTERIEURE = 1.4f;

        public const byte NOMBRE_EQUIPES_QUALIFIEES_TOURNOI_FINAL = 68;
        public const byte NOMBRE_EQUIPES_AUTOBID_FIRST_FOUR = 4;
        public const byte NOMBRE_EQUIPES_ATLARGE_FIRST_FOUR = 4;

        public const byte MARCH_MADNESS_TOUR_FINALE = 6;
        public const byte MARCH_MADNESS_TOUR_DEMIES = 5;
        public const byte MARCH_MADNESS_TOUR_QUARTS = 4;
        public const byte MARCH_MADNESS_TOUR_8 = 3;
        public const byte MARCH_MADNESS_TOUR_16 = 2;
        public const byte MARCH_MADNESS_TOUR_32 = 1;
        public const byte MARCH_MADNESS_CONFERENCE = 100;

        /// <summary>
        /// Maps a round to its match count, halving from 32 at round 1 down to 1 at the final; tour
        /// 3 gives 8. Any other code, including MARCH_MADNESS_CONFERENCE, gives 0.
        /// </summary>
        public static int RechercherNombreDeMatchsMarchMadnessDepuisLeTour(byte tour)
        {
            int matchs = 0;
            switch (tour)
            {
                case MARCH_MADNESS_TOUR_32:
                    matchs = 32;
                    break;
                case MARCH_MADNESS_TOUR_16:
                    matchs = 16;
                    break;
                case MARCH_MADNESS_TOUR_8:
                    matchs = 8;
                    break;
                case MARCH_MADNESS_TOUR_QUARTS:
                    matchs = 4;
                    break;
                case MARCH_MADNESS_TOUR_DEMIES:
                    matchs = 2;
                    break;
                case MARCH_MADNESS_TOUR_FINALE:
                    matchs = 1;
                    break;
            }

            return matchs;
        }

        /// <summary>
        /// Advances a round code by one step, so 4 gives 5. After the final it returns 200, a value
        /// past every round, and an unknown code returns 0.
        /// </summary>
        public static int RechercherTourSuivantMarchMadness(byte tour)
        {
            byte tourSuivantMarchMadness = 0;
            switch (tour)
            {
                case MARCH_MADNESS_TOUR_32:
                    tourSuivantMarchMadness = MARCH_MADNESS_TOUR_16;
                    break;
                case MARCH_MADNESS_TOUR_16:
                    tourSuivantMarchMadness = MARCH_MADNESS_TOUR_8;
                    break;
                case MARCH_MADNESS_TOUR_8:
                    tourSuivantMarchMadness = MARCH_MADNESS_TOUR_QUARTS;
                    break;
                case MARCH_MADNESS_TOUR_QUARTS:
                    tourSuivantMarchMadness = MARCH_MADNESS_TOUR_DEMIES;
                    break;
                case MARCH_MADNESS_TOUR_DEMIES:
                    tourSuivantMarchMadness = MARCH_MADNESS_TOUR_FINALE;
                    break;
                case MARCH_MADNESS_TOUR_FINALE:
                    tourSuivantMarchMadness = 200;
                    break;
            }

            return tourSuivantMarchMadness;
        }
    }
}
