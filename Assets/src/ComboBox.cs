/*
 * Drop-down selector built on an ExtendedButton. A click opens a list cloned from a template, and
 * options with children open nested sub-lists, tracked in _listes. The index in _listes is the
 * nesting depth. Selection lives in two places that are kept in sync: the SelectedIndex into the
 * top-level options, and each option's isSelected flag. Choosing a leaf closes every open list,
 * updates the selection if the option may be selected, and then runs the option's own callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Components.UI;
using UnityEngine;
using UnityEngine.Events;

// Liste déroulante : un bouton qui ouvre la liste des options (et leurs sous-listes).
public class ComboBox : MonoBehaviour
{
    [Serializable]
    public class OptionData
    {
        public string text;
        public Texture2D image;
        public object Tag;
        public ClickEventHyperlink OnSelected;
        public string tooltip;
        public bool isSelected;
        public bool isEnabled = true;
        public bool canItemBeSelected = true;
        public bool UseColorTweenOnImage;
        public int level;
        public Texture2D imageSelected;
        /// <summary>
        /// An option with children opens a sub-list and can never be chosen itself.
        /// </summary>
        public List<OptionData> children = new List<OptionData>();

        public OptionData(string text, Texture2D image = null, object tag = null, ClickEventHyperlink clickEventHyperlink = null, string tooltip = null)
        {
            this.text = text;
            this.image = image;
            Tag = tag;
            OnSelected = clickEventHyperlink;
            this.tooltip = tooltip;
        }

        // Valeur de l'option (son Tag).
        public object Value { get { return Tag; } }

        /// <summary>
        /// Sets isSelected true only on the option that is the given one and false everywhere else
        /// in this subtree; passing null clears every flag.
        /// </summary>
        public void UnSelect(OptionData selected)
        {
            isSelected = this == selected;
            foreach (OptionData child in children)
                child.UnSelect(selected);
        }
    }

    public class OptionSeparator : OptionData
    {
        public ColorSeparator color;

        /// <summary>
        /// Separators are disabled and unselectable, so clicks on them are ignored by Choisir.
        /// </summary>
        public OptionSeparator(ColorSeparator color) : base(string.Empty)
        {
            this.color = color;
            isEnabled = false;
            canItemBeSelected = false;
        }
    }

    [Serializable]
    public class ComboBoxEvent : UnityEvent<ComboBox, OptionData> { }

    [Serializable]
    public class ComboBoxOpeningEvent : UnityEvent<ComboBox> { }

    public ExtendedButton button;
    public DropDownListController dropDownListTemplate;
    public ToggleItemComboBox itemTemplate;

    public List<OptionData> options = new List<OptionData>();
    public ComboBoxEvent onValueChanged = new ComboBoxEvent();
    // Levé à l'ouverture de la liste, avant qu'elle soit créée (l'Inspector y branche HeaderController.OnComboboxHelpOpening).
    public ComboBoxOpeningEvent onOpening = new ComboBoxOpeningEvent();
    public object Tag;
    public ControlWidth widthComboBoxType;
    public float widthComboBox;
    public int CustomWidthDropdown;
    public bool IsDropdownStretchedToButton = true;
    /// <summary>
    /// When set and returning false, Hide leaves the lists open; this also stops Refresh and
    /// ClearItems from closing them.
    /// </summary>
    public Func<ComboBox, bool> CanWeCloseTheDropdowns;

    private int _selectedIndex = -1;
    private readonly List<DropDownListController> _listes = new List<DropDownListController>();

    void Awake()
    {
        // The templates stay inactive; only their clones are activated in CreerListe.
        button.LeftClick = ClicBouton;
        dropDownListTemplate.gameObject.SetActive(false);
        itemTemplate.gameObject.SetActive(false);
    }

    public int SelectedIndex
    {
        get { return _selectedIndex; }
        set
        {
            // Assigning the current index does nothing; an out-of-range value makes SelectedItem
            // null, which clears every flag, leaves the button text as it was and still raises
            // onValueChanged with null.
            if (_selectedIndex == value) return;
            _selectedIndex = value;
            foreach (OptionData option in options)
                option.UnSelect(SelectedItem);
            if (SelectedItem != null)
                Text = SelectedItem.text;
            onValueChanged.Invoke(this, SelectedItem);
        }
    }

    public OptionData SelectedItem
    {
        // Any index outside 0..Count-1, including the initial -1, means no selection.
        get { return _selectedIndex >= 0 && _selectedIndex < options.Count ? options[_selectedIndex] : null; }
    }

    public bool IsEnabled
    {
        get { return button.IsEnabled; }
        set { button.IsEnabled = value; }
    }

    public string Text
    {
        set { button.SetText(value, false); }
    }

    public object Tooltip
    {
        set { button.Tooltip = value; }
    }

    public void SetNotification(string notification, Color? colorBackground = null, Color? colorText = null)
    {
        button.SetNotification(notification, colorBackground, colorText);
    }

    public void ClearItems()
    {
        Hide();
        // The options and index are reset without raising onValueChanged and without touching the
        // button text.
        options = new List<OptionData>();
        _selectedIndex = -1;
    }

    public void AddItems(List<OptionData> items)
    {
        options.AddRange(items);
        // The first option flagged isSelected anywhere in the whole list becomes the selection, so
        // callers mark one item before adding it.
        int selected = options.FindIndex(u => u.isSelected);
        if (selected > -1)
            SelectedIndex = selected;
    }

    public static void TrierList(List<OptionData> items)
    {
        // Sorts in place by text with the current culture; List.Sort is not stable, so options
        // with equal text may swap.
        items.Sort((a, b) => string.Compare(a.text, b.text, StringComparison.CurrentCulture));
    }

    public void Refresh()
    {
        // Refresh rebuilds only an open list and reopens it at the root, raising onOpening again;
        // if closing is refused, Show finds lists still open and does nothing.
        if (_listes.Count > 0)
        {
            Hide();
            Show();
        }
    }

    public void RefreshSize()
    {
        button.widthButtonType = widthComboBoxType;
        button.widthButton = widthComboBox;
        button.RefreshSize();
    }

    private void ClicBouton(RectTransform rectTransform, object controller, object tag)
    {
        if (_listes.Count > 0)
            Hide();
        else
            Show();
    }

    public void Show()
    {
        if (_listes.Count == 0)
        {
            // Listeners run before any list exists, so they can still change options for this
            // opening.
            onOpening.Invoke(this);
            CreerListe(options, null, 0);
        }
    }

    public void Hide()
    {
        if (CanWeCloseTheDropdowns != null && !CanWeCloseTheDropdowns(this)) return;
        DestroyDropDownListChildrenDisplayed(-1);
    }

    // Ferme les sous-listes affichées au-delà du niveau donné.
    public void DestroyDropDownListChildrenDisplayed(int level)
    {
        // Removes from the end down to index level+1: -1 closes everything, 0 keeps only the root
        // list.
        for (int i = _listes.Count - 1; i > level; i--)
        {
            DropDownListController liste = _listes[i];
            _listes.RemoveAt(i);
            liste.comboBox = null;
            Destroy(liste.gameObject);
        }
    }

    /// <summary>
    /// Only forgets the tracked lists and destroys nothing.
    /// </summary>
    public void DropDownListDestroyed()
    {
        _listes.Clear();
    }

    public GameObject CreateDropDownListSubChildren(ToggleItemComboBox item)
    {
        // The sub-list is built from the item's children one level deeper than the item.
        return CreerListe(item.data.children, item.data, item.data.level + 1).gameObject;
    }

    private DropDownListController CreerListe(List<OptionData> items, OptionData parent, int level)
    {
        DropDownListController liste = Instantiate(dropDownListTemplate, transform);
        liste.comboBox = this;
        liste.dataParent = parent;
        liste.gameObject.SetActive(true);
        _listes.Add(liste);
        foreach (OptionData option in items)
        {
            // Level is rewritten each time the option is displayed, so it reflects where the
            // option was last shown.
            option.level = level;
            ToggleItemComboBox item = Instantiate(itemTemplate, liste.transform);
            item.name = "Item " + option.text;
            item.comboBox = this;
            item.data = option;
            item.text.text = option.text;
            item.isOn = option.isSelected;
            item.interactable = option.isEnabled;
            // The toggle's new value is ignored, so any change to it, on or off, goes to Choisir.
            item.onValueChanged.AddListener(on => Choisir(item));
            item.gameObject.SetActive(true);
        }
        return liste;
    }

    private void Choisir(ToggleItemComboBox item)
    {
        OptionData option = item.data;
        // Disabled options and options with children do nothing here, and the list stays open.
        if (!option.isEnabled || option.children.Count > 0) return;
        if (option.canItemBeSelected)
        {
            // A nested option is not in the top-level options, so SelectedIndex and the button
            // text stay unchanged; the flags are set directly and onValueChanged still reports the
            // chosen option.
            int index = options.IndexOf(option);
            if (index > -1)
                SelectedIndex = index;
            else
            {
                foreach (OptionData o in options)
                    o.UnSelect(option);
                onValueChanged.Invoke(this, option);
            }
        }
        // Closes every list directly, without asking CanWeCloseTheDropdowns, before the option's
        // callback runs.
        DestroyDropDownListChildrenDisplayed(-1);
        option.OnSelected?.Invoke(item.transform as RectTransform, this, option);
    }
}
