/*
 * Recycles instances of T: released objects wait on a stack and are handed out again before new
 * ones are created. An optional callback runs on every get and every release.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace Assets.Scripts.UIElements
{
    // Pool d'objets réutilisés (celui de UnityEngine.UI, interne au moteur) : sert ListPool.
    class ObjectPool<T> where T : new()
    {
        private readonly Stack<T> m_Stack = new Stack<T>();
        private readonly UnityAction<T> m_ActionOnGet;
        private readonly UnityAction<T> m_ActionOnRelease;

        public ObjectPool(UnityAction<T> actionOnGet, UnityAction<T> actionOnRelease)
        {
            m_ActionOnGet = actionOnGet;
            m_ActionOnRelease = actionOnRelease;
        }

        public T Get()
        {
            // An empty stack creates a fresh instance through the new() constraint, and the get
            // callback runs on new and reused elements alike.
            T element = m_Stack.Count == 0 ? new T() : m_Stack.Pop();
            m_ActionOnGet?.Invoke(element);
            return element;
        }

        public void Release(T element)
        {
            // No duplicate check: releasing the same element twice pushes it twice, so two later
            // Get calls return the same object.
            m_ActionOnRelease?.Invoke(element);
            m_Stack.Push(element);
        }
    }
}
