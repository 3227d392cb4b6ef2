using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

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

// Onglets : un bouton d'en-tête par onglet, seul le contenu de l'onglet choisi est affiché.
public class TabControl : MonoBehaviour
{
    public Tab[] TabObjects = new Tab[0];
    public ExtendedButton headerTemplate;
    public GameObject headers;
    public TabSelectEvent OnSelectionChanged = new TabSelectEvent();

    private int _selectedIndex;

    void Awake()
    {
        headerTemplate.gameObject.SetActive(false);
    }

    public int SelectedIndex
    {
        get { return _selectedIndex; }
        set
        {
            _selectedIndex = value;
            for (int i = 0; i < TabObjects.Length; i++)
            {
                if (TabObjects[i] == null) continue;
                TabObjects[i].TabObject?.SetActive(i == value);
                if (TabObjects[i].Button != null)
                    TabObjects[i].Button.IsSelected = i == value;
            }
            OnSelectionChanged.Invoke(value);
        }
    }

    public Tab SelectedTab
    {
        get { return _selectedIndex >= 0 && _selectedIndex < TabObjects.Length ? TabObjects[_selectedIndex] : null; }
    }

    public void SelectTab(int index)
    {
        SelectedIndex = index;
    }

    public Tab GetTabFromTabObject(GameObject tabObject)
    {
        Tab tab = TabObjects.FirstOrDefault(u => u != null && u.TabObject == tabObject);
        if (tab != null) return tab;
        // A tab object the Inspector's list lacks and the page did not bind (SetTabObjects) becomes a tab whose content it is: the first tab a title got without one, else a new tab.
        tab = TabObjects.FirstOrDefault(u => u != null && u.TabObject == null) ?? new Tab();
        if (!TabObjects.Contains(tab)) TabObjects = TabObjects.Append(tab).ToArray();
        tab.Name = tabObject.name;
        tab.TabObject = tab.TabContent = tabObject;
        return tab;
    }

    // The page's tab objects in its headers' order (null where it names none), bound to those tabs as the Inspector's list would.
    public void SetTabObjects(params GameObject[] tabObjects)
    {
        for (int i = 0; i < tabObjects.Length && i < TabObjects.Length; i++)
        {
            if (tabObjects[i] == null || TabObjects[i] == null) continue;
            TabObjects[i].Name = tabObjects[i].name;
            TabObjects[i].TabObject = TabObjects[i].TabContent = tabObjects[i];
            tabObjects[i].SetActive(i == _selectedIndex);
        }
    }

    public void SetHeaders(List<string> titres, List<string> tooltips = null)
    {
        foreach (Tab tab in TabObjects.Where(u => u != null && u.Button != null))
            Destroy(tab.Button.gameObject);
        // A title beyond the Inspector's tabs gets a tab of its own: a content object under this one, no tab object to hide.
        while (TabObjects.Length < titres.Count)
        {
            GameObject contenu = new GameObject(titres[TabObjects.Length]);
            contenu.transform.SetParent(transform, false);
            TabObjects = TabObjects.Append(new Tab { Name = contenu.name, TabContent = contenu }).ToArray();
        }

        for (int i = 0; i < TabObjects.Length && i < titres.Count; i++)
        {
            if (TabObjects[i] == null) continue;
            ExtendedButton bouton = Instantiate(headerTemplate, headers.transform);
            bouton.Tag = i;
            bouton.LeftClick = (r, c, tag) => SelectTab((int)tag);
            bouton.gameObject.SetActive(true);
            TabObjects[i].Button = bouton;
            TabObjects[i].Header = titres[i];
            TabObjects[i].Tooltip = tooltips != null && i < tooltips.Count ? tooltips[i] : null;
            bouton.Tooltip = TabObjects[i].Tooltip;
            TabObjects[i].IsVisible = TabObjects[i].IsVisible;
            TabObjects[i].IsEnabled = TabObjects[i].IsEnabled;
        }
        SelectedIndex = _selectedIndex;
    }

    public void ClearTabitems()
    {
        foreach (Tab tab in TabObjects.Where(u => u != null))
        {
            if (tab.Button != null) Destroy(tab.Button.gameObject);
            if (tab.TabObject != null) Destroy(tab.TabObject);
        }
        TabObjects = new Tab[0];
        _selectedIndex = 0;
    }
}
