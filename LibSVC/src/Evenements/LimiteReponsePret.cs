/*
 * Handles the limite_reponse_pret event by forwarding Arg_id, Arg_id2 and Arg_id3, in that order,
 * to Pret_SVC.DateButoireReponsePret; the response stays empty.
 */
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class LimiteReponsePret : FonctionEvenement
    {
        public LimiteReponsePret()
        {
            Nom = "limite_reponse_pret";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();

            LibSVC.Contrats.Pret_SVC.DateButoireReponsePret(req.Evenement.Arg_id, req.Evenement.Arg_id2, req.Evenement.Arg_id3);

            return rep;
        }
    }
}
