/*
 * Handles the GenererJoueursInscritsALaDraft event by passing Arg_id to
 * Drafts_SVC.GenererJoueursInscritsALaDraft and returning an empty response.
 */
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class GenererJoueursInscritsALaDraft : FonctionEvenement
    {
        public GenererJoueursInscritsALaDraft()
        {
            // This event name keeps the class's own casing, unlike the lowercase names used by
            // other handlers.
            Nom = "GenererJoueursInscritsALaDraft";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();

            LibSVC.Competitions.Clubs.Drafts_SVC.GenererJoueursInscritsALaDraft(req.Evenement.Arg_id);

            return rep;
        }
    }
}
