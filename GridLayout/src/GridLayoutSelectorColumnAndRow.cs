/*
 * Places controls on a grid whose columns and rows both carry names, matching each control's name
 * separately against the valid column names and the valid row names. Every cell sits in exactly
 * one queue, chosen by what the control matched. Matching both a column and a row gives that one
 * cell, and matching only a column gives that column's cells in rows whose names are not valid.
 * Matching only a row is the mirror case, and matching neither gives cells where both names are
 * not valid. A control whose queue is empty gets no position. The queues are rebuilt on each call,
 * so every call starts with all cells free.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ControlExtensions;

namespace GridLayout;

public class GridLayoutSelectorColumnAndRow : IGridLayoutSelector
{
    private readonly string[] _columnNames;
    private readonly string[] _rowNames;
    private readonly NameWithIndex[] _validColumns;
    private readonly NameWithIndex[] _invalidColumns;
    private readonly NameWithIndex[] _validRows;
    private readonly NameWithIndex[] _invalidRows;

    public GridLayoutSelectorColumnAndRow(string[] columnNames, string[] rowNames)
    {
        _columnNames = columnNames;
        _rowNames = rowNames;
        var columns = NameWithIndex.CreateNameWithIndexList(_columnNames);
        var rows = NameWithIndex.CreateNameWithIndexList(_rowNames);
        _validColumns = columns.Where(n => n.IsValid).ToArray();
        _invalidColumns = columns.Where(n => !n.IsValid).ToArray();
        _validRows = rows.Where(n => n.IsValid).ToArray();
        _invalidRows = rows.Where(n => !n.IsValid).ToArray();
    }
    
    public GridLayoutPositionGetter CreatePositionGetter(double width, double height, 
        ControlWithPath<string>[] controls)
        => new (_columnNames.Length, _rowNames.Length, CreateGridPositionDictionary(controls, c => c.Path));
    
    /// <summary>
    /// Only placed controls are kept, grouped by row and ordered by column within each row, with
    /// each group keyed by its row's name. Groups come in the order in which each row is first
    /// reached in controls, not by row index.
    /// </summary>
    public KeyValuePair<string, T[]>[] DivideControls<T>(T[] controls, Func<T, string> getName) where T : class
        => CreateGridPositionDictionary(controls, getName)
            .Where(p => p.Value != null)
            .GroupBy(p => p.Value?.Row ?? 0)
            .Select(g => new KeyValuePair<string, T[]>(_rowNames[g.Key],
                g.OrderBy(p => p.Value?.Column ?? 0)
                    .Select(p => p.Key)
                    .ToArray()))
            .ToArray();

    public string[] GetRowHeaderNames() => _rowNames;
    
    public string[] GetColumnHeaderNames() => _columnNames;

    private Dictionary<T, GridPosition?> CreateGridPositionDictionary<T>(T[] controls, Func<T, string> getName) where T : class
    {
        // These are the cells where the column name is valid but the row name is not, queued per
        // valid column in the order of the entries whose IsValid is false. The next statement
        // builds the mirror queues for valid rows.
        var validColumnInvalidRows = _validColumns.ToDictionary(c => c,
            c => new Queue<InnerCellPosition>(_invalidRows.Select(r => new InnerCellPosition(c, r))));
        var validRowInvalidColumns = _validRows.ToDictionary(r => r,
            r => new Queue<InnerCellPosition>(_invalidColumns.Select(c => new InnerCellPosition(c, r))));
        var invalidCells = new Queue<InnerCellPosition>(_invalidRows.SelectMany(
            r => _invalidColumns.Select(c => new InnerCellPosition(c, r))));
        // Each cell where both names are valid gets a one-item queue, so only the first control
        // matching both names takes it and later ones get null.
        var validCells = _validColumns.SelectMany(c => _validRows.Select(r => new InnerCellPosition(c, r)))
            .ToDictionary(c => c, c => new Queue<InnerCellPosition>(new[] { c }));
        
        var dictionary = new Dictionary<T, GridPosition?>();
        var columnGetter = new CorrespondNameGetter(_validColumns);
        var rowGetter = new CorrespondNameGetter(_validRows);
        foreach (var control in controls)
        {
            var name = getName(control);
            var correspondColumn = columnGetter.GetCorrespondName(name);
            var correspondRow = rowGetter.GetCorrespondName(name);
            
            var queue = GetGridPositionQueue(
                validCells, validColumnInvalidRows, validRowInvalidColumns, invalidCells, 
                correspondColumn, correspondRow);
            // Add throws if the same control appears twice in controls.
            dictionary.Add(control, queue.TryDequeue(out var cell) ? cell.ToGridPosition() : null);
        }

        return dictionary;
    }
    
    private static Queue<InnerCellPosition> GetGridPositionQueue(
        Dictionary<InnerCellPosition, Queue<InnerCellPosition>> validCells,
        Dictionary<NameWithIndex, Queue<InnerCellPosition>> validColumnInvalidRows,
        Dictionary<NameWithIndex, Queue<InnerCellPosition>> validRowInvalidColumns,
        Queue<InnerCellPosition> invalidCells,
        NameWithIndex? correspondValidColumn, 
        NameWithIndex? correspondValidRow)
    {
        // Example: with valid column 0 and with rows 1 and 2 not valid, the first control matching
        // only column 0 takes (0,1) and the next takes (0,2). A third control finds the queue
        // empty and stays unplaced.
        if ((correspondValidColumn != null) && (correspondValidRow != null))
        {
            return validCells[new InnerCellPosition(correspondValidColumn, correspondValidRow)];
        }
        
        if (correspondValidColumn != null)
        {
            return validColumnInvalidRows[correspondValidColumn];
        }
        
        if (correspondValidRow != null)
        {
            return validRowInvalidColumns[correspondValidRow];
        }
        
        return invalidCells;
    }

    /// <summary>
    /// Value equality on the column and row pair lets a freshly built instance find its entry in
    /// validCells.
    /// </summary>
    private class InnerCellPosition
    {
        private readonly NameWithIndex _column;
        private readonly NameWithIndex _row;

        public InnerCellPosition(NameWithIndex column, NameWithIndex row)
        {
            _column = column;
            _row = row;
        }
        
        public GridPosition ToGridPosition() => new (_column.Index, _row.Index);
        
        protected bool Equals(InnerCellPosition other)
        {
            return _column.Equals(other._column) && _row.Equals(other._row);
        }

        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((InnerCellPosition)obj);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(_column, _row);
        }
    }
}
