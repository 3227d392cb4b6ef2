/*
 * Pounds per kilogram: multiply kilograms by it, e.g. 100 kg gives about 220.46 lb.
 */
namespace LibCONSTANTES.Options
{
    public class Masse_CONSTANTES
    {
        public const float VALEUR_1_KG_EN_LIVRES = 2.2046225f;
    }
}
