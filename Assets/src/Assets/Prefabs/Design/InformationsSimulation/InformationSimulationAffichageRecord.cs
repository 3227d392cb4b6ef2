using LibMETIER.Simulations;

namespace Assets.Prefabs.Design.InformationsSimulation
{
    /// <summary>
    /// Record card: a fixed icon sized to the logo height plus the event title.
    /// </summary>
    public class InformationSimulationAffichageRecord : UnityEngine.MonoBehaviour
    {
        public ExtendedImageController image;
        public ExtendedTextController Text;
        public void Init(SimulationInformation info)
        {
            try
            {
                image.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                image.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                image.RefreshSize();
                Text.SetText(info.Titre);
            }
            catch (System.Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("Init"));
            }
        }
    }
}
