/*
 * Mirrors the column layout, with names down the rows, items across the columns and row headers
 * only. Invalid keys go in consecutive blocks: 10 controls and 3 keys give blocks of ceil(10/3) =
 * 4, so index 9 maps to key 2.
 */
using System;

namespace GridLayout;

public class ColumnRowSwitcherRow : IColumnRowSwitcher
{
    public (int ColumnCount, int RowCount) GetColumnRowCount(int nameLength, int itemCount)
    {
        return (itemCount, nameLength);
    }

    public GridPosition GetGridPosition(int nameIndex, int itemIndex)
    {
        return new GridPosition(itemIndex, nameIndex);
    }

    public string[]? GetColumnNames(string[] names)
    {
        return null;
    }

    public string[]? GetRowNames(string[] names)
    {
        return names;
    }

    public T GetInvalidKey<T>(T[] invalidKeys, int invalidTotalCount, int invalidControlIndex)
    {
        int itemPerIndex = (int)Math.Ceiling((double)invalidTotalCount / invalidKeys.Length);
        return invalidKeys[invalidControlIndex / itemPerIndex];
    }
}
