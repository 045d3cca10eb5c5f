namespace GridLayout;

/// <summary>
/// A cell of the layout grid, counted from 0 without the header cells.
/// </summary>
public class GridPosition(int column, int row)
{
    public int Column { get; } = column;
    public int Row { get; } = row;
}
