/// <summary>
/// Padding sizes for blocs: the default padding or a smaller one.
/// </summary>
public enum PaddingBlocs
{
    Default,
    Small
}
