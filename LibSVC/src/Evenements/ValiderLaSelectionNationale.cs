/*
 * Event handler that sends the selection validation message only when the event's Arg_id matches
 * Partie_Memoire.EquipeNationaleId. For any other national team it does nothing and returns an
 * empty RepEvenement.
 */
using LibMETIER.Evenements;
using LibMEMOIRE.Partie;
using LibSVC.Equipes;

namespace LibSVC.Evenements
{
    public class ValiderLaSelectionNationale : FonctionEvenement
    {
        public ValiderLaSelectionNationale()
        {
            Nom = "validerLaSelectionNationale";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            if(Partie_Memoire.EquipeNationaleId == req.Evenement.Arg_id)
            {
                LibSVC.Equipes.EquipesNationales_SVC.EnvoyerUnMessagePourValiderLaSelection(req.Evenement.Arg_id);
            }
            return _rep;
        }
    }
}
