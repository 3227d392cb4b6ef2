using LibCONSTANTES.Joueurs;
using LibMETIER.Joueurs;
using LibMETIER.Simulations;

namespace Assets.Prefabs.Design.InformationsSimulation
{
    /// <summary>
    /// Player statistic card: a fixed icon plus the player photo.
    /// </summary>
    public class InformationSimulationAffichageStatJoueur : UnityEngine.MonoBehaviour
    {
        public ExtendedImageController image;
        public ExtendedImageController PhotoPlayer;
        public ExtendedTextController Text;
        public void Init(SimulationInformation info, Joueur joueur)
        {
            try
            {
                image.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                image.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                image.RefreshSize();
                // A null player hides the photo rather than leaving a previous one.
                if (joueur != null)
                {
                    PhotoPlayer.gameObject.SetActive(true);
                    PhotoPlayer.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                    PhotoPlayer.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                    PhotoPlayer.SetupPlayer(joueur);
                }
                else
                {
                    PhotoPlayer.gameObject.SetActive(false);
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
