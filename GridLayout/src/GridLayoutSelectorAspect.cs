/*
 * Picks the column and row counts whose cell width-to-height ratio comes closest to the target
 * aspect, then fills cells row by row in the order of the controls. No name grouping happens, so
 * there is one group with an empty key and there are no headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ControlExtensions;

namespace GridLayout;

public class GridLayoutSelectorAspect : IGridLayoutSelector
{
    private readonly ITargetAspect _targetAspect;

    public GridLayoutSelectorAspect(ITargetAspect targetAspect)
    {
        _targetAspect = targetAspect;
    }
    
    public GridLayoutPositionGetter CreatePositionGetter(double width, double height,
        ControlWithPath<string>[] controls)
    {
        (var columns, var rows) = FindBestGridSize(width, height, controls.Length, _targetAspect);

        // Placement is row-major: with 3 columns, the control at index 4 lands in column 1, row 1.
        return new GridLayoutPositionGetter(columns, rows,
            controls.Select((c, i) => new KeyValuePair<ControlWithPath<string>, int>(c, i))
                .ToDictionary(c => c.Key, c => new GridPosition(c.Value % columns, c.Value / columns)));
    }

    public KeyValuePair<string, T[]>[] DivideControls<T>(T[] controls, Func<T, string> getName) where T : class
    {
        return new KeyValuePair<string, T[]>[]
        {
            new("", controls)
        };
    }

    public string[]? GetRowHeaderNames()
    {
        return null;
    }

    public string[]? GetColumnHeaderNames()
    {
        return null;
    }
    
    /// <summary>
    /// Tries each column count from 1 to itemCount with just enough rows to fit. For 400×300 with 4
    /// items and a target of 1.0, the ratios are 5.33, 1.33, 0.89 and 0.33, so 3×2 wins. The strict
    /// comparison keeps fewer columns on a tie, and with no items the result is 1 column and 0
    /// rows.
    /// </summary>
    private static (int columns, int rows) FindBestGridSize(double width, double height, int itemCount, ITargetAspect targetAspectSetting)
    {
        var targetAspect = targetAspectSetting.Aspect;
        var bestColumns = 1;
        var bestRows = itemCount;
        var bestSizeDiff = double.MaxValue;

        for (var columns = 1; columns <= itemCount; columns++)
        {
            var rows = (int)Math.Ceiling((double)itemCount / columns);
            var eachWidth = width / columns;
            var eachHeight = height / rows;
            var aspect = eachWidth / eachHeight;
            var diff = Math.Abs(aspect - targetAspect);
            if (diff < bestSizeDiff)
            {
                bestSizeDiff = diff;
                bestColumns = columns;
                bestRows = rows;
            }
        }
        
        return (bestColumns, bestRows);
    }    
}
