/*
 * Event handler, queued three times by the calendar creation handler at days 1, 10 and 20, that
 * runs BesoinJoueurEquipe_SVC.RechercherLesCoachsDesSelectionsNationales.
 */
using LibMETIER.Evenements;
using LibSVC.Contrats;

namespace LibSVC.Evenements
{
    public class RecrutementCoachSelectionsNationales : FonctionEvenement
    {
        public RecrutementCoachSelectionsNationales()
        {
            Nom = "recrutementCoachSelectionsNationales";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            var rep = new RepEvenement();
            LibSVC.Contrats.BesoinJoueurEquipe_SVC.RechercherLesCoachsDesSelectionsNationales();
            return rep;
        }
    }
}
