using UnityEngine;

/// <summary>
/// Defines a Tab within a TabControl
/// </summary>
[System.Serializable]
public class Tab
{
    public string           Name;
    /// <summary>
    /// This is private without SerializeField, unlike _isEnabled and _isVisible, so Unity does not
    /// save it. Header has to be set at runtime.
    /// </summary>
    private string          _header;
    public GameObject       TabObject;
    public GameObject       TabContent;

    /// <summary>
    /// The button component that this tab is bound to
    /// </summary>
    public ExtendedButton Button;

    public object Tooltip;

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

        // The value is pushed to Button only when one is bound. A button bound later does not pick
        // up the stored value until the setter runs again.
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

        // Only the button's GameObject is switched. TabObject and TabContent are left untouched.
        set
        {
            _isVisible          = value;

            if (Button != null)
                Button.gameObject.SetActive(value);

        }
    }
	
    public string Header
    {
        get {
            return _header;
        }
        set {
            _header = value;
            if (Button != null)
                Button.SetText(_header, true);
        }
    }

    /// <summary>
    /// Falls back to the type name when Name is null.
    /// </summary>
    public override string ToString()
    {
        if (Name !=  null)
            return Name;
        return base.ToString();
    }
}
