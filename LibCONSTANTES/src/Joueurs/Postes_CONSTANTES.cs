using LibTRANSVERSE.Classes;

namespace LibCONSTANTES.Joueurs
{
    //place de chaque poste en attaque sur le demi-terrain du panier de gauche (m)
    public static class Postes_CONSTANTES
    {
        public static Position POSITION_meneur = new Position(8.5, 7.5);
        public static Position POSITION_arriere = new Position(7.0, 3.0);
        public static Position POSITION_ailier = new Position(7.0, 12.0);
        public static Position POSITION_interieur = new Position(3.0, 10.0);
        public static Position POSITION_pivot = new Position(2.5, 5.0);
    }
}
