using LibCONSTANTES.Systemes;
using LibTRANSVERSE.Classes;


namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Classe des constantes de terrain
    /// </summary>
    public class Terrain_CONSTANTES
    {
        /// <summary>
        /// Distance en m du panier à la ligne.
        /// </summary>
        public static double DimensionDemiTerrainLargeur = 14;

        /// <summary>
        /// Distance en m de la longueur du terrain dans le modèle 3d.
        /// </summary>
        private static double _dimensionTerrainLargeur = 28d;

        /// <summary>
        /// Distance en m de la largeur du terrain dans le modèle 3d.
        /// </summary>
        private static double _dimensionTerrainHauteur = 15d;

        /// <summary>
        /// Distance en m de la longueur du terrain dans le modèle 3d.
        /// </summary>
        public static double DimensionTerrainLargeur
        {
            // The getter returns the stored width; the setter is the only path that keeps the
            // pixel-per-metre scale in step with it.
            get { return _dimensionTerrainLargeur; }
            set
            {
                // Store the new width before recomputing the scale, since the recomputation reads
                // the dimensions back.
                _dimensionTerrainLargeur = value;
                // Changing the width does not move POSITION_TABLE_DE_MARQUE;
                // MettreAJourLesPositions must be called for that.
                Systemes_CONSTANTES.CalculerEchellePixelsMetres();
            }

        }

        /// <summary>
        /// Distance en m de la largeur du terrain dans le modèle 3d.
        /// </summary>
        public static double DimensionTerrainHauteur
        {
            get { return _dimensionTerrainHauteur; }
            set
            {
                // Store first, then recompute, so the scale sees the new height.
                _dimensionTerrainHauteur = value;
                Systemes_CONSTANTES.CalculerEchellePixelsMetres();
            }
        }

        public static double DimensionTerrainGrandeur => DimensionTerrainHauteur;

        /// <summary>
        /// Méthode pour mettre a jour les positions car on ne peut pas mettre
        /// de constantes qui dependent d'autres constantes !!!!
        /// </summary>
        public static void MettreAJourLesPositions()
        {
            // Centres the scorer's table on the new court width, 3 m outside the side line; with
            // the default 28 m width this gives (14, -3).
            POSITION_TABLE_DE_MARQUE = new Position(_dimensionTerrainLargeur / 2, -3);
        }

        /// <summary>
        /// Position en dans le modèle 3d de la table de marque.
        /// </summary>
        public static Position POSITION_TABLE_DE_MARQUE = new Position(DimensionDemiTerrainLargeur, -3d);

        /// <summary>
        /// Distance en pixels de la longueur du terrain dans le modèle 3d.
        /// </summary>
        private static double _largeurTerrainEnPixels = 392;

        /// <summary>
        /// Distance en pixels de la longueur du terrain dans le modèle 3d.
        /// </summary>
        public static double LargeurTerrainEnPixels
        {
            get { return _largeurTerrainEnPixels; }
            set
            {
                // Store the pixel width before the scale is recomputed from it.
                _largeurTerrainEnPixels = value;
                Systemes_CONSTANTES.CalculerEchellePixelsMetres();
            }
        }


        /// <summary>
        /// Distance en pixels de la largeur du terrain dans le modèle 3d.
        /// </summary>
        private static double _hauteurTerrainEnPixels = 210;

        /// <summary>
        /// Distance en pixels de la largeur du terrain dans le modèle 3d.
        /// </summary>
        public static double HauteurTerrainEnPixels
        {
            get { return _hauteurTerrainEnPixels; }
            set
            {
                // Store the pixel height before the scale is recomputed from it.
                _hauteurTerrainEnPixels = value;
                Systemes_CONSTANTES.CalculerEchellePixelsMetres();
            }
        }

        /// <summary>
        /// Ligne à trois points
        /// </summary>
        public const double LigneTroisPointsBase = 6.25;

        /// <summary>
        /// Bordure marge verticale minimale
        /// </summary>
        public const int BordureVerticale = 33;

        /// <summary>
        /// Bordure marge horizontale minimale
        /// </summary>
        public const int BordureHorizontale = 33;
    }
}
