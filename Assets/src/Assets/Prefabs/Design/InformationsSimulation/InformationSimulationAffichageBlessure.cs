using System.IO;
using LibLOCA;
using LibMEMOIRE.Options;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Simulations;
using LibSVC.Joueurs;

namespace Assets.Prefabs.Design.InformationsSimulation
{
    /// <summary>
    /// Injury card showing the player photo and an image of the injury.
    /// </summary>
    public class InformationSimulationAffichageBlessure : UnityEngine.MonoBehaviour
    {
        public ExtendedImageController PhotoPlayer;
        public ExtendedImageController PhotoInjury;
        public ExtendedTextController Text;
        public void Init(SimulationInformation info, Joueur joueur, BlessureHistorique blessure)
        {
            try
            {
                if (blessure != null)
                {
                    // The image is looked up from the history entry: 10 days or more gives the
                    // serious-injury image (2), less the minor one (1), the threshold the daily
                    // injury roll uses for the player's state.
                    string image = Blessures_SVC.RechercherBlessureImage((byte)(blessure.DureeBlessure >= 10 ? 2 : 1));
                    // The injury picture is shown only when a path was found and the file exists
                    // on disk.
                    if (image.Length > 0 && File.Exists(image))
                    {
                        PhotoInjury.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                        PhotoInjury.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                        PhotoInjury.gameObject.SetActive(true);
                        PhotoInjury.SetPath(image);
                    }
                    else
                    {
                        PhotoInjury.gameObject.SetActive(false);
                    }
                }
                else
                {
                    PhotoInjury.gameObject.SetActive(false);
                }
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
                // The title is set last, so an earlier exception leaves the text unset.
                Text.SetText(info.Titre);
            }
            catch (System.Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("Init"));
            }
        }

    }
}
