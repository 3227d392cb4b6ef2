using LibCONSTANTES.Joueurs;
using LibCONSTANTES.Options;
using LibLOCA;
using LibMEMOIRE.Options;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.NBA;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Simulations;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Joueurs;

namespace Assets.Prefabs.Design.InformationsSimulation
{
    /// <summary>
    /// Match result card; the side each team appears on follows the display option.
    /// </summary>
    public class InformationSimulationAffichageResultatMatch : UnityEngine.MonoBehaviour
    {
        public ExtendedImageController LogoLeft;
        public ExtendedImageController LogoRight;
        public ExtendedTextController Text;
        public void Init(SimulationInformation info, CalendrierMatch cm)
        {
            Equipe equipeLeft = null;
            Equipe equipeRight = null;
            // Unknown option values fall back to home on the left and visitor on the right.
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case TypeAffichageMatchs.HOME_VISITOR:
                default:
                    equipeLeft = Equipes_SVC.RechercherEquipeParId(cm.EquipeHome);
                    equipeRight = Equipes_SVC.RechercherEquipeParId(cm.EquipeAway);
                    break;

                case TypeAffichageMatchs.VISITOR_HOME:
                    equipeLeft = Equipes_SVC.RechercherEquipeParId(cm.EquipeAway);
                    equipeRight = Equipes_SVC.RechercherEquipeParId(cm.EquipeHome);
                    break;
            }
            // A team missing from the lookup hides its logo instead of leaving a stale one from a
            // reused object.
            if (equipeLeft != null)
            {
                LogoLeft.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                LogoLeft.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                LogoLeft.gameObject.SetActive(true);
                LogoLeft.SetupTeam(equipeLeft);
            }
            else
            {
                LogoLeft.gameObject.SetActive(false);
            }
            if (equipeRight != null)
            {
                LogoRight.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                LogoRight.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                LogoRight.gameObject.SetActive(true);
                LogoRight.SetupTeam(equipeRight);
            }
            else
            {
                LogoRight.gameObject.SetActive(false);
            }
            // Unlike the other cards there is no try block here, so exceptions reach the caller's
            // catch.
            Text.SetText(info.Titre);
        }
    }
}
