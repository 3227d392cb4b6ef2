using LibCONSTANTES.Joueurs;
using LibLOCA;
using LibMEMOIRE.Options;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Simulations;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Joueurs;

namespace Assets.Prefabs.Design.InformationsSimulation
{
    /// <summary>
    /// Signature card pairing the signed player's photo with the team logo.
    /// </summary>
    public class InformationSimulationAffichageSignatureJoueur : UnityEngine.MonoBehaviour
    {
        public ExtendedImageController PhotoPlayer;
        public ExtendedImageController TeamLogo;
        public ExtendedTextController Text;
        public void Init(SimulationInformation info, ContratJoueur contrat)
        {
            try
            {
                // Both lookups may return null; each missing side hides its own image.
                LibMETIER.Joueurs.Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(contrat.Id_joueur);
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(contrat.Id_equipe);
                if (equipe != null)
                {
                    TeamLogo.gameObject.SetActive(true);
                    TeamLogo.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                    TeamLogo.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                    TeamLogo.SetupTeam(equipe);
                }
                else
                {
                    TeamLogo.gameObject.SetActive(false);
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
                Text.SetText(info.Titre);
            }
            catch (System.Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("Init"));
            }
        }
    }
}
