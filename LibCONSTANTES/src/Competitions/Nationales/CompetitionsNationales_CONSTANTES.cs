/*
 * A single phase code for national competitions: the group phase, value 0.
 */
namespace LibCONSTANTES.Competitions.Nationales
{
public class CompetitionsNationales_CONSTANTES
{
    public const byte PHASE_POULES = 0;
}
}
