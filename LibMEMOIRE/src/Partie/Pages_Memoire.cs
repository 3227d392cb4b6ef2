/*
 * Empty class reserving a place for page data kept in memory.
 */
namespace LibMEMOIRE.Partie
{
    public class Pages_Memoire
    {
    }

}
