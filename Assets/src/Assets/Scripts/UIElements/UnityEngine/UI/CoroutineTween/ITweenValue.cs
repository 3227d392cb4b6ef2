/*
 * Contract for a value that a coroutine tween advances by completion percentage.
 */
using UnityEngine;

namespace UnityEngine.UI.CoroutineTween
{
    internal interface ITweenValue
    {
        void TweenValue(float floatPercentage);
        bool ignoreTimeScale { get; }
        float duration { get; }
        bool ValidTarget();
    }
}
