/*
 * Lays controls out along one named axis. The injected switcher decides whether the names become
 * columns or rows and maps (name index, position under that name) to a cell. Each control goes
 * under the valid name its own name matches. Controls matching none are shared out by the switcher
 * among the entries whose IsValid is false, and they are dropped when there are no such entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ControlExtensions;

namespace GridLayout;

public class GridLayoutSelectorColumnOrRow : IGridLayoutSelector
{
    private readonly string[] _names;
    private readonly IColumnRowSwitcher _switcher;
    private readonly NameWithIndex[] _nameWithIndexList;
    private readonly CorrespondNameGetter _correspondNameGetter;
    private readonly NameWithIndex[] _invalidNames;

    public GridLayoutSelectorColumnOrRow(string[] names, IColumnRowSwitcher switcher)
    {
        _names = names;
        _switcher = switcher;
        _nameWithIndexList = NameWithIndex.CreateNameWithIndexList(_names);
        _correspondNameGetter = new CorrespondNameGetter(_nameWithIndexList.Where(n => n.IsValid).ToArray());
        _invalidNames = _nameWithIndexList.Where(n => !n.IsValid).ToArray();
    }
    
    public GridLayoutPositionGetter CreatePositionGetter(double width, double height,
        ControlWithPath<string>[] controls)
    {
        var keyToControl = CreateKeyToControlDictionary(controls, c => c.Path);
        // The second coordinate is the control's position in its name's list, which keeps the
        // order of controls.
        var positions = keyToControl.SelectMany(pair => pair.Value
                .Select((c, i) => new KeyValuePair<ControlWithPath<string>, GridPosition>(c, _switcher.GetGridPosition(pair.Key.Index, i))))
            .ToDictionary(p => p.Key, p => p.Value);
        (var columnCount, var rowCount) = _switcher.GetColumnRowCount(_names.Length, keyToControl.Max(p => p.Value.Count));
        return new GridLayoutPositionGetter(columnCount, rowCount, positions);
    }

    public KeyValuePair<string, T[]>[] DivideControls<T>(T[] controls, Func<T, string> getName) where T : class
        => CreateKeyToControlDictionary(controls, getName)
            .Select(p => new KeyValuePair<string, T[]>(p.Key.Name, p.Value.ToArray()))
            .ToArray();
        
    private Dictionary<NameWithIndex, List<T>> CreateKeyToControlDictionary<T>(T[] controls, Func<T, string> getName)
    {
        // Every name entry gets a list up front, so a name with no controls still yields an empty
        // group from DivideControls.
        var keyToControl = _nameWithIndexList.ToDictionary(s => s, _ => new List<T>());
        var invalidControls = new List<T>();
        foreach (var control in controls)
        {
            var matchedName = _correspondNameGetter.GetCorrespondName(getName(control));
            if (matchedName != null)
            {
                keyToControl[matchedName].Add(control);
            }
            else
            {
                invalidControls.Add(control);
            }
        }

        if (_invalidNames.Any())
        {
            for (var i = 0; i < invalidControls.Count; i++)
            {
                // The switcher receives the unmatched count and the index so it can spread them
                // out. The key it returns must be a name entry, or the indexer throws.
                var key = _switcher.GetInvalidKey(_invalidNames, invalidControls.Count, i);
                keyToControl[key].Add(invalidControls[i]);
            }
        }
        
        return keyToControl;
    }

    public string[] GetRowHeaderNames() => _switcher.GetRowNames(_names);
    
    public string[] GetColumnHeaderNames() => _switcher.GetColumnNames(_names);
}
