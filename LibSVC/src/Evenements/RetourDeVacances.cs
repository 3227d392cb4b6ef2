/*
 * Event handler that forwards Arg_id alone to the club teams service and returns a new response it
 * does not fill.
 */
using LibSVC.Equipes;
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Brings the team given by Arg_id back from holidays.
    /// </summary>
    public class RetourDeVacances : FonctionEvenement
    {
        public RetourDeVacances()
        {
            Nom = "retourDeVacances";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            // Arg_id2 and the later argument fields are not read.
            LibSVC.Equipes.EquipesClubs_SVC.FaireRevenirUneEquipeDeVacances(req.Evenement.Arg_id);
            return _rep;
        }
    }
}
