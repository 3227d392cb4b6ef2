/*
 * Byte codes for four successive phases, numbered 0 to 3 in order.
 */
namespace LibCONSTANTES.Competitions.Clubs
{
public class Eurochallenge_CONSTANTES
{
    public const byte PHASE_SR = 0;
    public const byte PHASE_TOP16 = 1;
    public const byte PHASE_PLAYOFFS = 2;
    public const byte PHASE_F4 = 3;
}
}
