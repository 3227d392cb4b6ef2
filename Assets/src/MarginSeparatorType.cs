/// <summary>
/// Separator margin kinds for side, page, popup and horizontal placement.
/// </summary>
public enum MarginSeparatorType
{
    MarginSeparator,
    MarginSeparatorRight,
    MarginSeparatorInPage,
    MarginSeparatorPopUp,
    MarginSeparatorHorizontal,
    MarginSeparatorHorizontalPopup,
    MarginSeparatorHorizontalRight
}
