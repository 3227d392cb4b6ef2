using LibMETIER.Equipes;
using LibMETIER.Simulations;

namespace Assets.Prefabs.Design.InformationsSimulation
{
    /// <summary>
    /// Team statistic card: a fixed icon plus the team logo.
    /// </summary>
    public class InformationSimulationAffichageStatEquipe : UnityEngine.MonoBehaviour
    {
        public ExtendedImageController image;
        public ExtendedImageController Logo;
        public ExtendedTextController Text;
        public void Init(SimulationInformation info, Equipe equipe)
        {
            try
            {
                image.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                image.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                image.RefreshSize();
                // The logo is hidden when no team is given, so a reused card shows no stale logo.
                if (equipe != null)
                {
                    Logo.gameObject.SetActive(true);
                    Logo.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                    Logo.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                    Logo.SetupTeam(equipe);
                }
                else
                {
                    Logo.gameObject.SetActive(false);
                }
                Text.SetText(info.Titre);
            }
            catch (System.Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("Init"));
            }
        }
    }
}
