using LibMEMOIRE;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text that raises OnDimensionChanged when its rect really changes size.
/// </summary>
public class BasicText : Text
{ 
    public delegate void DimensionChanged(BasicText text);

    public DimensionChanged OnDimensionChanged;

    private float _lastWidth;

    private float _lastHeight;


    protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();
        if (OnDimensionChanged != null)
        {

            Rect newRect = (transform as RectTransform).rect;

            // Height or width must change by at least 1 unit; smaller changes
            // raise no event and keep the stored size.
            if (Math.Abs(_lastHeight - newRect.height) >= 1 || Math.Abs(_lastWidth - newRect.width) >= 1)
            {
                _lastHeight = newRect.height;
                _lastWidth = newRect.width;
                OnDimensionChanged(this);
            }
        }
    }
}
