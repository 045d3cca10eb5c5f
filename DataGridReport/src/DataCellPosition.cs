/*
 * An immutable column and row pair with value equality. Header dictionaries key on it, so two
 * separately created positions with the same numbers find the same entry.
 */
namespace DataGridReport;

public class DataCellPosition
{
    private readonly int _column;
    private readonly int _row;

    public DataCellPosition(int column, int row)
    {
        _column = column;
        _row = row;
    }

    public int Column => _column;
    public int Row => _row;

    /// <summary>
    /// Columns and rows are compared directly, with no offset applied, so (1,0) and (0,1) differ.
    /// </summary>
    protected bool Equals(DataCellPosition other) =>
        _column == other._column && _row == other._row;

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((DataCellPosition)obj);
    }

    public override int GetHashCode() => HashCode.Combine(_column, _row);

    public override string ToString() => $"{nameof(_column)}: {_column}, {nameof(_row)}: {_row}";
}
