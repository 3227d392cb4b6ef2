/*
 * Colours a background Image with one of the two grid-row colours from the style resources, and
 * re-applies the colour each time IsAlternateColor is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class RectangleBackController : MonoBehaviour {

    [SerializeField]
    private bool _isAlternateColor;
    public bool IsAlternateColor
    {
        get
        {
            return _isAlternateColor;
        }

        set
        {
            _isAlternateColor = value;
            SetColors();
        }
    }
    
    public Image imageComponent;

    // Use this for initialization
    void Start() {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void Awake()
    {
        if(GameController.This != null)
        {
            SetColors();
        }
    }

    /// <summary>
    /// False uses GridRow0 and true uses GridRow1; Awake checks GameController.This first, but the
    /// property setter calls this without that check.
    /// </summary>
    private void SetColors()
    {
        if (!IsAlternateColor)
        {
            imageComponent.color = GameController.This.StylesResources.GridRow0;
        }
        else
        {
            imageComponent.color = GameController.This.StylesResources.GridRow1;
        }
    }
}
