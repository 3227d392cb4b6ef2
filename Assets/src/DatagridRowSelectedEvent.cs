/*
 * Declares a serializable Unity event whose listeners receive an int and an object, so it can be
 * wired up in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class DatagridRowSelectedEvent : UnityEvent<int, System.Object> { };
