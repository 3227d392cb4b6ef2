/*
 * Event handler that calls Evenements_SVC.AjouterLesClassementsNonJouables when started and
 * returns a new RepEvenement with nothing set on it. The request is not read.
 */
using LibMETIER.Evenements;
using LibMEMOIRE.Partie;
using LibSVC.Equipes;

namespace LibSVC.Evenements
{
    public class AjouterLesClassementsNonJouables : FonctionEvenement
    {
        public AjouterLesClassementsNonJouables()
        {
            Nom = "ajouterLesClassementsNonJouables";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            LibSVC.Evenements_SVC.AjouterLesClassementsNonJouables();
            return _rep;
        }
    }
}
