/// <summary>
/// Background color choices for blocs: default, or the in-game default.
/// </summary>
public enum BlocBackgroundColor
{
    Default,
    DefaultGame
}
