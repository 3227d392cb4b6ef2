/*
 * Handles the GenererTirageAuSortDraft event by running Drafts_SVC.GenererTirageAuSortDraft for
 * Arg_id, then returning an empty response.
 */
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class GenererTirageAuSortDraft : FonctionEvenement
    {
        public GenererTirageAuSortDraft()
        {
            Nom = "GenererTirageAuSortDraft";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();

            // The second argument is fixed to true on every call made from this handler.
            LibSVC.Competitions.Clubs.Drafts_SVC.GenererTirageAuSortDraft(req.Evenement.Arg_id, true);

            return rep;
        }
    }
}
