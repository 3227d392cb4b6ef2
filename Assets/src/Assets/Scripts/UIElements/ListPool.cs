/*
 * Keeps one shared static pool of List<T> for each element type, so callers borrow and return
 * lists instead of allocating them; the pool is given a callback that clears a list.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace Assets.Scripts.UIElements
{
    static class ListPool<T>
    {
        // Object pool to avoid allocations.
        private static readonly ObjectPool<List<T>> s_ListPool = new ObjectPool<List<T>>(null, l => l.Clear());

        public static List<T> Get()
        {
            return s_ListPool.Get();
        }

        public static void Release(List<T> toRelease)
        {
            s_ListPool.Release(toRelease);
        }
    }
}
