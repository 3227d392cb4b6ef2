/*
 * Event handler whose Start passes the event's Arg_id to GestionContrats.Choisir_contrat_coach and
 * returns an empty RepEvenement. It uses no other request field.
 */
using LibMETIER.Evenements;
using LibSVC.Contrats;

namespace LibSVC.Evenements
{
    public class ChoisirContratCoach : FonctionEvenement
    {
        public ChoisirContratCoach()
        {
            Nom = "choisir_contrat_coach";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            LibSVC.Contrats.GestionContrats.Choisir_contrat_coach(req.Evenement.Arg_id);
            return _rep;
        }
    }
}
