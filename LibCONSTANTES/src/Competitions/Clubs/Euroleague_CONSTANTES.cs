/*
 * Phase codes 0 to 4; the preliminary phase at 0 pushes each later code up by one.
 */
namespace LibCONSTANTES.Competitions.Clubs
{
public class Euroleague_CONSTANTES
{
    public const byte PHASE_PRELIM = 0;
    public const byte PHASE_SR = 1;
    public const byte PHASE_TOP16 = 2;
    public const byte PHASE_PLAYOFFS = 3;
    public const byte PHASE_F4 = 4;
}
}
