/*
 * On enable, saves the XR enabled state, applies enableVR, and sets room-scale tracking if XR is
 * on; on disable, restores the saved state.
 */
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class VRMode : MonoBehaviour
    {
        public bool enableVR;

        private bool oldState;

        public void OnEnable()
        {
            oldState = XRSettings.enabled;
            XRSettings.enabled = enableVR;
            // Tests the property read back, not enableVR.
            if (XRSettings.enabled)
            {
                XRDevice.SetTrackingSpaceType(TrackingSpaceType.RoomScale);
            }
        }

        public void OnDisable()
        {
            XRSettings.enabled = oldState;
        }
    }
}
