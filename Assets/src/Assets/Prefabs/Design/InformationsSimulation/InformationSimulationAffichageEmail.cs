using LibMETIER.Messagerie;
using LibMETIER.Simulations;

namespace Assets.Prefabs.Design.InformationsSimulation
{
    /// <summary>
    /// Email card; the message itself is not read, only the icon is sized and the title shown.
    /// </summary>
    public class InformationSimulationAffichageEmail : UnityEngine.MonoBehaviour
    {
        public ExtendedImageController image;
        public ExtendedTextController Text;
        public void Init(SimulationInformation info, MessageEmail email)
        {
            try
            {
                image.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                image.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                // Applies the wanted size set just above.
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
