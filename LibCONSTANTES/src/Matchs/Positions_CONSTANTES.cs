using LibTRANSVERSE.Classes;

namespace LibCONSTANTES.Matchs
{
    //positions en m pour le panier de gauche (1.575 ; 7.5) et le banc de l'équipe à domicile : les appelants inversent pour l'autre côté
    public static class Positions_CONSTANTES
    {
        public static Position TIREUR_LANCER_FRANC = new Position(6.0, 7.5);
        public static Position[] POSITIONS_DEFENSEURS_RAQUETTE_LANCER_FRANC = { new Position(2.2, 4.7), new Position(2.2, 10.3), new Position(4.1, 4.7) };
        public static Position[] POSITIONS_ATTAQUANTS_RAQUETTE_LANCER_FRANC = { new Position(3.15, 4.7), new Position(3.15, 10.3) };
        public static Position[] POSITIONS_ATTAQUANTS_LANCER_FRANC = { new Position(8.5, 4.0), new Position(8.5, 11.0) };
        public static Position[] POSITIONS_DEFENSEURS_LANCER_FRANC = { new Position(8.0, 2.5), new Position(8.0, 12.5) };

        //remises en jeu : derrière la ligne de fond après un panier, le long de la ligne de touche sinon (près des arbitres d'Arbitres_CONSTANTES)
        public static Position POSITION_REMISE_EN_JEU_PANIER_MARQUE = new Position(-0.5, 5.0);
        public static Position POSITION_MENEUR_REMISE_EN_JEU_PANIER_MARQUE = new Position(2.0, 3.0);
        public static Position POSITION_REMISE_EN_JEU_COTE = new Position(10.5, 15.5);
        public static Position POSITION_MENEUR_REMISE_EN_JEU_COTE = new Position(10.5, 13.0);
        public static Position POSITION_REMISE_EN_JEU_COTE_AVANT_DEMI_TERRAIN = new Position(23.0, 15.5);
        public static Position POSITION_MENEUR_REMISE_EN_JEU_COTE_AVANT_DEMI_TERRAIN = new Position(21.0, 13.0);

        public static Position POSITION_ENTREE_EN_JEU_JOUEUR = new Position(12.0, 1.0);
        public static Position PositionHeadCoach = new Position(5.0, -1.5);

        //les remplaçants (rangs 5 et plus) s'assoient en ligne depuis la table de marque
        public static Position GetPositionRemplacantFromRang(int rang)
        {
            return new Position(12.0 - 0.6 * (rang - 5), -2.0);
        }
    }
}
