/*
 * Event handler that passes the whole request, not just its arguments, to
 * Objectifs_SVC.MettreLaFinDePossibiliteDeChangerLEvenement, so that service can read every field
 * of the event. It then returns an empty RepEvenement.
 */
using LibMETIER.Evenements;
using LibMETIER.Partie;
using LibSVC.Competitions;
using LibSVC.Objectifs;

namespace LibSVC.Evenements
{
    public class FinDeModificationDesObjectifs : FonctionEvenement
    {
        public FinDeModificationDesObjectifs()
        {
            Nom = "finDeModificationDesObjectifs";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            LibSVC.Objectifs.Objectifs_SVC.MettreLaFinDePossibiliteDeChangerLEvenement(req);
            return _rep;
        }
    }
}
