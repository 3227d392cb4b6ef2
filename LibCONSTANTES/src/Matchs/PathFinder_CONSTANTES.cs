/*
 * Tuning values for path finding: a refresh delay, byte weights written into grid cells, and the
 * cell size and offset in metres.
 */
namespace LibCONSTANTES.Matchs
{
    public class PathFinder_CONSTANTES
    {
        #region .ctor
        public PathFinder_CONSTANTES()
        {
        }
        #endregion

        public static int DELAI_RAFRAICHISSEMENT_MILLISECONDES_JOUEUR_NORMAL = 1000000;

        #region Valeurs de cases
        /// <summary>
        /// These are static but not readonly, so any code can change them at runtime. Several
        /// markers share 255, the byte maximum, and so cannot be told apart by value.
        /// </summary>
        public static byte
            VALEUR_CASE = 1,
            VALEUR_CASE_JOUEUR = 255,
            VALEUR_CASE_JOUEUR_ECRAN = 255,

            VALEUR_CASE_LIMITE_RETOUR_EN_ZONE = 50,
            VALEUR_CASE_LIMITE_TERRAIN = 200,
            VALEUR_CASE_PROXIMITE_JOUEUR = 30,
            VALEUR_CASE_PROXIMITE_DEFENSEUR = 10,

            VALEUR_CASE_DEHORS_ARBITRE = 1,
            VALEUR_CASE_DEDANS_ARBITRE = 150,
            VALEUR_CASE_ARBITRE = 255,
            VALEUR_CASE_PROXIMITE_JOUEUR_ARBITRE = 255;
        #endregion

        public const double
            DECALAGE_EN_METRES_CASES = 3.0, LARGEUR_CASE_EN_METRES = 1.0;
    }
}
