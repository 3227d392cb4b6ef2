/*
 * Sets the parent chart marker's HasBeenExited flag when the pointer leaves this content element;
 * without a parent, nothing happens.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace IxneTor
{
    public class ChartMarkerContentController : UIBehaviour, IPointerExitHandler
    {
        public ChartMarkerController parent;

        public void OnPointerExit( PointerEventData eventData ) {
            if ( parent != null )
                parent.HasBeenExited = true;
        }


    }
}
