/// <summary>
/// Selection either disabled or done one whole row at a time.
/// </summary>
public enum SelectionMode
{
    Disabled,
    Row

}
