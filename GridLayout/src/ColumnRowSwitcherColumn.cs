/*
 * Puts names along columns, one column per name and one row per item, and supplies column headers
 * only. Invalid keys cycle by control index, e.g. 3 keys and index 4 give key 1.
 */
namespace GridLayout;

public class ColumnRowSwitcherColumn : IColumnRowSwitcher
{
    public (int ColumnCount, int RowCount) GetColumnRowCount(int nameLength, int itemCount)
    {
        return (nameLength, itemCount);
    }

    public GridPosition GetGridPosition(int nameIndex, int itemIndex)
    {
        return new GridPosition(nameIndex, itemIndex);
    }

    public string[]? GetColumnNames(string[] names)
    {
        return names;
    }

    public string[]? GetRowNames(string[] names)
    {
        return null;
    }

    public T GetInvalidKey<T>(T[] invalidKeys, int invalidTotalCount, int invalidControlIndex)
    {
        return invalidKeys[invalidControlIndex % invalidKeys.Length];
    }
}
