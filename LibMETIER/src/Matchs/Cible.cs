using LibCONSTANTES.Matchs;
using LibTRANSVERSE.Classes;


namespace LibMETIER.Matchs
{
    /// <summary>
    /// Fixed basket reference points in court units; the right-hand basket is the left one mirrored
    /// along X.
    /// </summary>
    public static class Cible
    {
        //Ces valeurs seront à chaque fois les mêmes.
        private readonly static Position position_panier_centre = new Position(1.575, 7.5, 3.05);
        private readonly static Position position_fond_cercle = new Position(1.35, 7.5, 3.05);
        private readonly static Position position_avant_cercle = new Position(1.75, 7.5, 3.05);

        /// <summary>
        /// La Position principale du panier (le centre)
        /// </summary>
        /// <returns>La position du panier: Centre </returns>
        public static Position GetPositionCible(bool droite)
        {
            if (droite)
            {
                // Mirrored copy built on each call; the left side returns the shared static
                // instance, so callers must not change it.
                return new Position(Terrain_CONSTANTES.DimensionTerrainLargeur - position_panier_centre.X, position_panier_centre.Y, position_panier_centre.Z);
            }
            else
            {
                return position_panier_centre;
            }
        }
        /// <summary>
        /// La Position support du panier (la ligne du 2pts/3pts)
        /// </summary>
        /// <returns>La position du panier: Fond/Cercle</returns>
        public static Position GetPositionCibleFondCercle(bool droite)
        {
            if (droite)
            {
                return new Position(Terrain_CONSTANTES.DimensionTerrainLargeur - position_fond_cercle.X, position_fond_cercle.Y, position_fond_cercle.Z);
            }
            else
            {
                return position_fond_cercle;
            }
        }
        /// <summary>
        /// La position du premier ligne du cercle du 2pts/3pts
        /// </summary>
        /// <returns></returns>
        public static Position GetPositionCibleDebutCercle(bool droite)
        {
            if (droite)
            {
                return new Position(Terrain_CONSTANTES.DimensionTerrainLargeur - position_avant_cercle.X, position_avant_cercle.Y, position_avant_cercle.Z);
            }
            else
            {
                return position_avant_cercle;
            }
        }

    }
}
