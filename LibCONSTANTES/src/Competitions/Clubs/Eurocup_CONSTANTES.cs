/*
 * Byte codes for three phases, numbered 0 to 2, with no final-four code.
 */
namespace LibCONSTANTES.Competitions.Clubs
{
public class Eurocup_CONSTANTES
{
    public const byte PHASE_SR = 0;
    public const byte PHASE_TOP16 = 1;
    public const byte PHASE_PLAYOFFS = 2;
}
}
