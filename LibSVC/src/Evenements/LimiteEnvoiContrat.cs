/*
 * Handles the limite_envoi_contrat event: Start passes Arg_id alone to
 * GestionContrats.DateButoireNegocierContrat and returns an empty response; the other event ids
 * and the connection are unused.
 */
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class LimiteEnvoiContrat : FonctionEvenement
    {
        public LimiteEnvoiContrat () 
        {
            Nom = "limite_envoi_contrat";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();

            LibSVC.Contrats.GestionContrats.DateButoireNegocierContrat (req.Evenement.Arg_id);

            return rep;
        }

    }
}
