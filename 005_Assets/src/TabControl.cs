using UnityEngine;
using System;

/// <summary>
/// This mirrors Tab's enabled and visible handling. Header is a plain field here, so changing it
/// never updates the button text.
/// </summary>
[System.Serializable]
public class TabAriane
{
    public string       Name;
    public string       Header;
    public GameObject   TabObject;
    public ExtendedButtonAriane   Button;

    // backing store for the IsEnabled property
    [UnityEngine.SerializeField]
    private bool _isEnabled                 = true;
    /// <summary>
    /// Gets or sets a value indicating whether this instance is enabled.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
    /// </value>
    public bool IsEnabled                   {
        get
        {
            return _isEnabled;
        }

        // With no Button bound, only the flag is stored. Assigning a button afterwards does not
        // apply it until this setter runs again.
        set
        {
            _isEnabled          = value;
            if (Button != null)
                Button.IsEnabled = value;
        }
    }

    // backing store for the IsVisible property
    [UnityEngine.SerializeField]
    private bool _isVisible                 = true;

    /// <summary>
    /// Gets or sets a value indicating whether this instance is visible.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is visible; otherwise, <c>false</c>.
    /// </value>
    public bool IsVisible                   {
        get
        {
            return _isVisible;
        }

        // This deactivates only the button's GameObject. TabObject stays as it is.
        set
        {
            _isVisible          = value;

            if (Button != null)
                Button.gameObject.SetActive(value);

        }
    }
    public override string ToString()
    {
        if (Name !=  null)
            return Name;
        return base.ToString();
    }
}

[System.Serializable]
public class TabSelectEvent : UnityEngine.Events.UnityEvent<int>
{

}
