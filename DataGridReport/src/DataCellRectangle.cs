/*
 * A block of grid cells given by its top-left position and its column and row spans. Equality is
 * not overridden, so instances compare by reference.
 */
namespace DataGridReport;

public class DataCellRectangle
{
    private readonly DataCellPosition _position;
    private readonly int _columnSpan;
    private readonly int _rowSpan;

    /// <summary>
    /// A single cell, with both spans set to 1.
    /// </summary>
    public DataCellRectangle(DataCellPosition position) : this(position, 1, 1)
    {
    }

    public DataCellRectangle(DataCellPosition position, int columnSpan, int rowSpan)
    {
        _position = position;
        _columnSpan = columnSpan;
        _rowSpan = rowSpan;
    }

    public DataCellPosition Position => _position;
    public int ColumnSpan => _columnSpan;
    public int RowSpan => _rowSpan;

    public override string ToString() => $"{nameof(_position)}: {_position}, {nameof(_columnSpan)}: {_columnSpan}, {nameof(_rowSpan)}: {_rowSpan}";
}
