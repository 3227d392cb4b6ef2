/*
 * The relegation/promotion type pair and the position pair both use 0 and 1, so context decides
 * which pair applies; espoir ages run from 18 to 22.
 */
namespace LibCONSTANTES.Competitions.Regles
{
public class Regles_CONSTANTES
{
    public const byte RELEGATION_PROMOTION_TYPE_RELEGATION = 0;
    public const byte RELEGATION_PROMOTION_TYPE_PROMOTION = 1;
    public const byte RELEGATION_PROMOTION_TYPE_POSITION_STRICTE = 0;
    public const byte RELEGATION_PROMOTION_TYPE_POSITION_INVERSE = 1;

    public const byte AGE_MAX_ESPOIRS = 22;
    public const byte AGE_MIN_ESPOIRS = 18;
}
}
