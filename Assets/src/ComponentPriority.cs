/*
 * Component priorities, ordered from Highest (value 0) to Lowest (value 6).
 */
using UnityEngine;

public enum ComponentPriority
{
    Highest,
    High,
    AboveNormal,
    Normal,
    BelowNormal,
    Low,
    Lowest
}
