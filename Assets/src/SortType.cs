/// <summary>
/// Sort direction: ascending or descending order, one of two values.
/// </summary>
public enum SortType
{
    Ascending,
    Descending

}
