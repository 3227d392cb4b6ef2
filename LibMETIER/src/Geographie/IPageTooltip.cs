/*
 * Contract for tooltip pages that fill their content from a given Pays.
 */
namespace LibMETIER.Geographie
{
    public interface IPageTooltip
    {
        void Remplir(Pays pays);
    }
}
