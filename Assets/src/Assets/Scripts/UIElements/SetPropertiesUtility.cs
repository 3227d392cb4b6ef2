using System.Collections.Generic;

namespace Assets.Scripts.UIElements
{
    // Affecte une valeur seulement si elle change (celui de UnityEngine.UI, interne au moteur).
    static class SetPropertiesUtility
    {
        public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
        {
            if (EqualityComparer<T>.Default.Equals(currentValue, newValue))
                return false;

            currentValue = newValue;
            return true;
        }
    }
}
