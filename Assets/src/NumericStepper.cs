/*
 * Keeps an integer in a range and shows it in an InputField. Plus and minus buttons and typed text
 * all pass through the Value setter. The setter clamps the value into Minimum..Maximum, unless
 * both are 0. It raises OnValueChanged only when the stored number actually changes, and it always
 * rewrites the field text.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class NumericStepper : MonoBehaviour {

    public NumericStepperValueChanged OnValueChanged = new NumericStepperValueChanged();
    public UnityEngine.UI.InputField Input;

    [SerializeField]
    private int _value = 0;
    public int Value
    {
        get
        {
            return _value;
        }

        set
        {
            int old = _value;
            _value = value;

            // A stepper given no range (0..0, as a blank prefab leaves it) does not clamp.
            if (_minimum == 0 && _maximum == 0) { }
            else if(_value < _minimum)
            {
                _value = _minimum;
            }
            else if(_value > _maximum)
            {
                _value = _maximum;
            }

            // Compared after clamping; e.g. with range 0..10 at 10, ClicButtonPlus tries 11,
            // clamps back to 10, raises no event, but still redisplays.
            if(_value != old && OnValueChanged != null)
            {
                OnValueChanged.Invoke(this, _value);
            }
            DisplayValue();
        }
    }

    /// <summary>
    /// Changing either bound does not re-clamp the current value; the new range applies at the next
    /// assignment.
    /// </summary>
    [SerializeField]
    private int _minimum;
    public int Minimum
    {
        get
        {
            return _minimum;
        }
        set
        {
            _minimum = value;
        }
    }

    [SerializeField]
    private int _maximum;
    public int Maximum
    {
        get
        {
            return _maximum;
        }
        set
        {
            _maximum = value;
        }
    }

    /// <summary>
    /// Reads and writes the InputField's interactable flag, so Input must be assigned.
    /// </summary>
    public bool IsEnabled
    {
        get
        {
            return Input.interactable;
        }
        set
        {
            Input.interactable = value;
        }
    }

    public object Tag;
    
    void Awake()
    {
        DisplayValue();
    }

    // Use this for initialization
    void Start() {
	}

	// Update is called once per frame
	void Update() {
	}

    void DisplayValue()
    {
        Input.text = _value.ToString();
    }


    public void ClicButtonPlus()
    {
        Value++;
    }

    public void ClicButtonMinus()
    {
        Value--;
    }

    /// <summary>
    /// Empty text leaves both value and field untouched; text that does not parse restores the
    /// current value in the field; a parsed number is clamped by the setter.
    /// </summary>
    public void OnValueChangedText(string newText)
    {
        int number = Value;
        if (newText.Length > 0)
        {
            if (int.TryParse(newText, out number))
            { 
                Value = number;
            }
            else
            {
                DisplayValue();
            }
        }
    }
}


[Serializable]
public class NumericStepperValueChanged : UnityEvent<NumericStepper, int> { }
