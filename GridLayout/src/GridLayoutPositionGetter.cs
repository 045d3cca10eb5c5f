/*
 * Holds one finished layout: the grid's column and row counts and a lookup from each placed
 * control to its cell. GetPosition returns null for any control that is not a key, so callers must
 * allow for unplaced controls, and the dictionary is kept by reference as passed.
 */
using System.Collections.Generic;
using ControlExtensions;

namespace GridLayout;

public class GridLayoutPositionGetter
{
    private readonly int _columnCount;
    private readonly int _rowCount;
    private readonly Dictionary<ControlWithPath<string>, GridPosition> _gridPositionDictionary;

    public GridLayoutPositionGetter(int columnCount, int rowCount,
        Dictionary<ControlWithPath<string>, GridPosition> gridPositionDictionary)
    {
        _columnCount = columnCount;
        _rowCount = rowCount;
        _gridPositionDictionary = gridPositionDictionary;
    }

    public int ColumnCount => _columnCount;

    public int RowCount => _rowCount;

    public GridPosition? GetPosition(ControlWithPath<string> controlWithName)
    {
        return _gridPositionDictionary.TryGetValue(controlWithName, out var position) ? position : null;
    }
}
