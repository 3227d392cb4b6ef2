/*
 * Handles the verifyplayoff event by forwarding seven event ids to Competitions_SVC.VerifierPlay
 * and returning an empty response.
 */
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class VerifierPlayoff : FonctionEvenement
    {
        public VerifierPlayoff()
        {
            Nom = "verifyplayoff";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();

            // Arg_id4 and Arg_id8 are not passed, and Arg_id9 comes before Arg_id6, so the
            // argument order is not numeric.
            LibSVC.Competitions.Competitions_SVC.VerifierPlay(
                req.Evenement.Arg_id, 
                req.Evenement.Arg_id2, 
                req.Evenement.Arg_id3, 
                req.Evenement.Arg_id5, 
                req.Evenement.Arg_id7,
                req.Evenement.Arg_id9,
                req.Evenement.Arg_id6);

            return rep;
        }



    }
}
