/*
 * Serializable UnityEvent that passes its listeners an ExtendedGrid.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.UIElements
{
    [Serializable]
    public class ExtendedGridLayoutRefreshed : UnityEvent<ExtendedGrid>
    {
    }
}
