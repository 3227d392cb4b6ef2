using LibCONSTANTES.Options;
using LibLOCA;
using LibMEMOIRE.Options;
using LibMETIER.Competitions.NBA;
using LibMETIER.Simulations;
using LibSVC.Competitions;
using LibSVC.Equipes.Clubs;

namespace Assets.Prefabs.Design.InformationsSimulation
{
    /// <summary>
    /// Trade card: shows the logo of the competition of the first team in the trade.
    /// </summary>
    public class InformationSimulationAffichageTradeReussi : UnityEngine.MonoBehaviour
    {
        public ExtendedImageController image;
        public ExtendedImageController Logo;
        public ExtendedTextController Text;
        public void Init(SimulationInformation info, Trade_NBA trade)
        {
            try
            {
                image.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                image.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                image.RefreshSize();
                if (trade != null)
                {
                    // Only the first team of the trade is used to pick the logo.
                    LibMETIER.Equipes.Clubs.EquipeClub equipeClub = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(trade.Idt1);
                    if (equipeClub != null)
                    {
                        // The competition may be null; how SetupCompetition handles that is left
                        // to it.
                        LibMETIER.Competitions.Competition comp = Competitions_SVC.RechercherCompetitionParId(equipeClub.ChampionnatId);
                        Logo.gameObject.SetActive(true);
                        Logo.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                        Logo.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                        Logo.SetupCompetition(comp);
                    }
                    else
                    {
                        Logo.gameObject.SetActive(false);
                    }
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
