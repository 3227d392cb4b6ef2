/*
 * Byte codes for the kind of person an entity is: player, coach or referee.
 */
namespace LibCONSTANTES.Entites
    {
    public class Entites_CONSTANTES
        {
        public const byte HUMAIN_JOUEUR = 0;
        public const byte HUMAIN_COACH = 1;
        public const byte HUMAIN_ARBITRE = 2;
        }
    }
