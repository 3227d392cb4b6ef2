using LibMETIER.Simulations;

namespace Assets.Prefabs.Design.InformationsSimulation
{
    /// <summary>
    /// Title-only card used for events without a dedicated layout.
    /// </summary>
    public class InformationSimulationAffichageDefault : UnityEngine.MonoBehaviour
    {
        public ExtendedTextController Text;
        public void Init(SimulationInformation info)
        {
            try
            {
                Text.SetText(info.Titre);
            }
            catch (System.Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("Init"));
            }
        }
    }
}
