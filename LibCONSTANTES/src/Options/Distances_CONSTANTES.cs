/*
 * Inch and foot lengths in centimetres, for converting between metric and imperial lengths.
 */
namespace LibCONSTANTES.Options
{
    public class Distances_CONSTANTES
    {
        public const float VALEUR_1_POUCE_EN_CM = 2.54f;

        public const float VALEUR_1_PIED_EN_CM = 30.48f;
    }
}
