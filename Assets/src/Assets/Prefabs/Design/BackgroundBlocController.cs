/*
 * Implements the page interface as a passive background block: it can never be removed from the
 * grid center, can always be displayed, has no state (GetState returns null), and its fill and
 * resize methods do nothing.
 */
using LibMETIER.IHM;
using UnityEngine;

namespace Assets.Prefabs.Design
{
    public class BackgroundBlocController : MonoBehaviour, IPageBPM
    {
        public bool CanBeRemovedFromGridCenter()
        {
            return false;
        }

        public bool CanStillBeDisplayed()
        {
            return true;
        }

        public StateUserControl GetState()
        {
            return null;
        }

        public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
        {
        }

        public void Remplir()
        {
        }

        public void RemplirBack(StateUserControl state)
        {
        }
    }
}
