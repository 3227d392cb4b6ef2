using LibMETIER.Simulations;

namespace Assets.Prefabs.Design.InformationsSimulation
{
    /// <summary>
    /// Generic statistic card, also used for retired players.
    /// </summary>
    public class InformationSimulationAffichageStat : UnityEngine.MonoBehaviour
    {
        public ExtendedImageController image;
        public ExtendedTextController Text;
        public void Init(SimulationInformation info)
        {
            try
            {
                // Width is set to the maximum logo height as well, keeping the icon square.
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
