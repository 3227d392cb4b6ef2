/*
 * Byte codes for a national-team player's status, selected or reserve, plus a match-sheet size of
 * 12.
 */
namespace LibCONSTANTES.Equipes
    {
    public class EquipesNationales_CONSTANTES
        {
        public const byte JOUEUR_EN_SELECTION = 0;
        public const byte JOUEUR_RESERVISTE = 1;

        public const int NOMBRE_JOUEURS_FEUILLE_MATCH = 12;
        }
    }
