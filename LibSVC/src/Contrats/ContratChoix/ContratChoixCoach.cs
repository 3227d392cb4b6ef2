/*
 * Base for coach contract choices: the constructor resolves the offering team and the coach from
 * the contract ids before the subclass constructor runs its scoring, and InsererBDD persists the
 * contract through Contrats_SVC.
 */
using LibMETIER.Contrats;
using LibMETIER.Coachs;
using LibSVC.Coachs;
using LibMETIER.Equipes;
using LibSVC.Contrats;
using LibMEMOIRE.Partie;
using LibBDD;
using LibSVC.Equipes;
namespace LibSVC.Contrats.ContratChoix
{
    public abstract class ContratChoixCoach : ContratChoix
    {
        public Coach coach;
        protected ContratCoach contrat;

        public ContratChoixCoach(ContratCoach _mc)
        {
            contrat = _mc;
            equipe = Equipes.Equipes_SVC.RechercherEquipeParId(contrat.Id_equipe);
            coach = Coachs_SVC.RechercherCoachParId(_mc.Id_coach);
        }

        public override void InsererBDD()
        {
            Contrats_SVC.PersistContratCoach(contrat);
        }

        public ContratCoach Contrat { get { return contrat; } set { contrat = value; } }
    }
}
