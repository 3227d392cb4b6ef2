/// <summary>
/// Mouse-over highlight scope: disabled, cell, row, row with column, column.
/// </summary>
public enum MouseOverType
{
    Disabled,
    Cell,
    Row,
    RowAndColumn,
    Column
}
