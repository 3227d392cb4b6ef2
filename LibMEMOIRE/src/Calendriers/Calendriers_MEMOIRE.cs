/*
 * Empty class reserving a place for calendar data kept in memory.
 */
namespace LibMEMOIRE.Calendriers
{
    public class Calendriers_MEMOIRE
    {
    }
}
