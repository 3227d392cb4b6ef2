/*
 * Event handler, queued 55 days ahead by the calendar creation handler, that recruits for
 * non-playable teams and then assigns youth teams, both through GestionContrats.
 */
using LibMETIER.Evenements;
using LibSVC.Contrats;
using LibMEMOIRE.Partie;

namespace LibSVC.Evenements
{
    public class FaireLeRecrutementDesEquipesNonJouables : FonctionEvenement
    {
        public FaireLeRecrutementDesEquipesNonJouables()
        {
            Nom = "faireLeRecrutementDesEquipesNonJouables";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            LibSVC.Contrats.GestionContrats.FaireLeRecrutementDesEquipesNonJouables();
            // This runs only after the recruitment call has returned, with both flags passed as
            // true.
            LibSVC.Contrats.GestionContrats.FaireLAffectationDesEquipesDeJeunes(true, true);
            return _rep;
        }
    }
}
