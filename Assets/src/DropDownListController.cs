/*
 * A MonoBehaviour for one drop-down list of a ComboBox. Its text, raw image and sub-children arrow
 * image are exposed as properties. When the list is destroyed it can notify the owning combo box.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static ComboBox;

public class DropDownListController : MonoBehaviour
{
    public ComboBox comboBox = null;

    public OptionData dataParent = null;

    [Space]
    [SerializeField] private Text m_ItemText;
    [SerializeField] private RawImage m_ItemImage;
    [SerializeField] private Image m_ItemArrowSubChildren;

    public Text itemText
    {
        get { return m_ItemText; }
        set { m_ItemText = value; }
    }

    public RawImage itemImage
    {
        get { return m_ItemImage; }
        set { m_ItemImage = value; }
    }

    public Image itemArrowSubChildren
    {
        get { return m_ItemArrowSubChildren; }
        set { m_ItemArrowSubChildren = value; }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnDestroy()
    {
        if (comboBox != null)
        {
            // The combo box is told only when this list has no parent option, or when that
            // option's Value is null. A list under an option with a non-null Value is destroyed
            // silently.
            if (dataParent == null || dataParent.Value == null )
            {
                comboBox.DropDownListDestroyed();
            }
        }
    }
}
