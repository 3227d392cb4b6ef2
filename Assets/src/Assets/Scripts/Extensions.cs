/*
 * Adds ForEach extension methods to any sequence, calling a handler on each item in enumeration
 * order, with an overload that also passes the item's zero-based position.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Assets.Scripts
{
    public static class Extensions
    {
        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T, int> handler)
        {
            var count = 0;
            foreach (var item in enumerable)
            {
                // The first item gets index 0, because count is incremented only after each call.
                handler(item, count);
                count++;
            }
        }

        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> handler)
        {
            foreach (var item in enumerable) 
            {
                handler(item);
            }
        }
    }
}
