/*
 * Sets EasyLog's configured level when a toggle switches on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EasyLogTestToggle : MonoBehaviour
{
    public void OnLogLevelMarkerChanged(bool value)
    {
        if (value)
        {

            // The GameObject name must exactly match a LogLevel member, or Enum.Parse throws.
            LogLevel level = (LogLevel)Enum.Parse(typeof(LogLevel), name);
            EasyLog.Instance.LogLevelConfigured = level;
        }
    }
}
