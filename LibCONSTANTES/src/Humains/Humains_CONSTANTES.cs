/*
 * Byte codes for sex, with 0 for male and 1 for female.
 */
namespace LibCONSTANTES.Humains
{
    public class Humains_CONSTANTES
    {
        public const byte SEXE_MASCULIN = 0;
        public const byte SEXE_FEMININ = 1;
    }
}
