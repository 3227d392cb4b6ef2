/// <summary>
/// Visual button variants, including dialog actions, colors and tab headers.
/// </summary>
public enum ButtonType
{
    Normal,
    NextDay,
    Validate,
    Cancel,
    Green,
    Red,
    Close,
    HeaderTabcontrol,
    NormalOnBackground,
    ValidateOnBackground
}
