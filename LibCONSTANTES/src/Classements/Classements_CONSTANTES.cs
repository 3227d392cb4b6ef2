/*
 * Byte codes for the ranking mode; the no-ranking code takes 255, the largest byte value.
 */
namespace LibCONSTANTES.Classements
{
public class Classements_CONSTANTES
{
    public const byte CLASSEMENT_CLASSIQUE = 0;
    public const byte CLASSEMENT_POULES = 1;
    public const byte CLASSEMENT_CONFERENCES = 2;
    public const byte CLASSEMENT_AUCUN = 255;
}
}
