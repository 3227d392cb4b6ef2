/*
 * Classifies a shooter's position by its distance to the target basket, which Cible picks from the
 * droite side flag. Beyond 6.25 is a three-pointer, under 3.5 is an interior shot, and under 1.5
 * is under the rim. The tests are independent, so an under-the-rim position is also interior.
 */
using LibTRANSVERSE.Classes;

namespace LibMETIER.Matchs
{
    public static class Ligne3pts
    {
        public const double DistanceTirs3pts = 6.25;
        public const double DistanceTirsInterieurs = 3.5;
        public const double DistanceTirsSousLeCercle = 1.5;

        /// <summary>
        /// Strictly greater: a distance of exactly 6.25 is not a three-pointer.
        /// </summary>
        public static bool IsTirA3pts(Position _joueurPosition, bool droite)
        {
            bool isTirA3pts = false;

            if (Position.RetourneDistanceEntreDeuxPositions(_joueurPosition, Cible.GetPositionCible(droite)) > Ligne3pts.DistanceTirs3pts)
            {
                isTirA3pts = true;
            }
            return isTirA3pts;
        }

        public static bool IsTirInterieur(Position _joueurPosition, bool droite)
        {
            bool isTirInterieur = false;
            if (Position.RetourneDistanceEntreDeuxPositions(_joueurPosition, Cible.GetPositionCible(droite)) < Ligne3pts.DistanceTirsInterieurs)
            {
                isTirInterieur = true;
            }

            return isTirInterieur;
        }

        /// <summary>
        /// Strictly less than 1.5. Any position that passes here also passes IsTirInterieur.
        /// </summary>
        public static bool IsTirSousLeCercle(Position _joueurPosition, bool droite)
        {
            bool isTirInterieur = false;
            if (Position.RetourneDistanceEntreDeuxPositions(_joueurPosition, Cible.GetPositionCible(droite)) < Ligne3pts.DistanceTirsSousLeCercle)
            {
                isTirInterieur = true;
            }

            return isTirInterieur;
        }
    }
}
