/*
 * A chart point whose coordinates, associated object, tooltip callback and display flags are set
 * only by the constructor and exposed through read-only properties.
 */
using System;
using LibLOCA;
using UnityEngine;

[Serializable]
public class SmartChartPoint
{
    public float x => _x;
    public float y => _y;

    public string DisplayName => _displayName;
    public bool IsTooltipVisible => _isTooltipVisible;
    public bool IsMarkerVisible => _isMarkerVisible;
    public object AssociatedObject => _associatedObject;

    public IxneTor.SmartChart.GetTooltipFromAssociatedObject GetTooltip => _getTooltip;


    float _x;
    float _y;
    object _associatedObject;
    bool _isTooltipVisible;
    string _displayName;
    /// <summary>
    /// The initialiser is overwritten by the constructor's isMarkerVisible, which also defaults to
    /// true.
    /// </summary>
    bool _isMarkerVisible = true;
    IxneTor.SmartChart.GetTooltipFromAssociatedObject _getTooltip;

    public SmartChartPoint(float x, float y, object associatedObject,
        IxneTor.SmartChart.GetTooltipFromAssociatedObject getTooltip,
        string displayName = "", bool isTooltipVisible = true, bool isMarkerVisible = true)
    {
        _x = x;
        _y = y;
        _associatedObject = associatedObject;
        _isTooltipVisible = isTooltipVisible;
        _getTooltip = getTooltip;
        // A null or empty displayName falls back to x formatted with Localisation.CurrentCulture;
        // for example, x = 2.5 shows as "2,5" under a comma-decimal culture.
        _displayName = displayName != null && displayName.Length > 0 ? displayName : x.ToString(Localisation.CurrentCulture);
        _isMarkerVisible = isMarkerVisible;
    }
}
