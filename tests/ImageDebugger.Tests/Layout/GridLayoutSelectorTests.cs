/*
 * Checks how the selector from GridLayoutSetting sorts named cells into groups. A cell name such
 * as x_B matches the row or column names on either side of its underscore. Divide lists each group
 * as its key followed by the cells placed in it. The tests cover swapped axes, empty names that
 * take unmatched cells, the no-name default, and loading saved JSON that lacks the show flags.
 */
using System.Text;
using GridLayout;
using Serializer;
using Xunit;

namespace ImageDebugger.Tests.Layout;

public class GridLayoutSelectorTests
{
    /// <summary>
    /// Identity naming, so each group reads as its key followed by its cell names.
    /// </summary>
    private static string[][] Divide(GridLayoutSetting setting, params string[] names) =>
        setting.GetGridLayoutSelectorImage().DivideControls(names, n => n)
            .Select(p => new[] { p.Key }.Concat(p.Value).ToArray()).ToArray();

    [Fact]
    public void PlacesNamedCellsIntoColumnsAndRowsAndSwaps()
    {
        string[] cells = ["x_B", "y_A", "x_A", "z_C"];
        string[] columns = ["A", "B"], rows = ["x", "y"];

        // z_C matches neither a column nor a row and there is no empty slot for it.
        Assert.Equal([["x", "x_A", "x_B"], ["y", "y_A"]], Divide(new GridLayoutSetting(columns, rows, true, true), cells));
        // Swapping the lists groups by the other axis, with B first as given.
        Assert.Equal([["B", "x_B"], ["A", "x_A", "y_A"]], Divide(new GridLayoutSetting(rows, columns, true, true), cells));
    }

    [Fact]
    public void EmptyNamesTakeTheCellsThatMatchOnlyOneAxisOrNone()
    {
        var setting = new GridLayoutSetting(["A", ""], ["x", ""], true, true);
        // A_x finds the cell of x_A taken and r finds no empty-by-empty cell left: both are left out.
        Assert.Equal([["x", "x_A", "x_Q"], ["", "y_A", "q"]], Divide(setting, "x_A", "A_x", "x_Q", "y_A", "q", "r"));
    }

    [Fact]
    public void SingleNameListSpreadsUnmatchedCellsCyclicOverColumnsAndInBlocksOverRows()
    {
        string[] names = ["A", "", ""];
        string[] cells = ["u1", "A1", "u2", "u3"];
        // As columns, the unmatched cells u1, u2, u3 go to the two empty names in turn.
        Assert.Equal([["A", "A1"], ["", "u1", "u3"], ["", "u2"]],
            Divide(new GridLayoutSetting(names, [], true, true), cells));
        // As rows, they fill the first empty name before moving on to the next.
        Assert.Equal([["A", "A1"], ["", "u1", "u2"], ["", "u3"]],
            Divide(new GridLayoutSetting([], names, true, true), cells));
    }

    [Fact]
    public void NoNamesPutsEveryCellInOneGroup()
    {
        Assert.Equal([["", "b", "a"]], Divide(GridLayoutSetting.Default, "b", "a"));
    }

    [Fact]
    public void ALayoutSavedWithoutShowFlagsEqualsTheDefault()
    {
        using var saved = new MemoryStream(Encoding.UTF8.GetBytes("{\"ColumnNames\":[],\"RowNames\":[]}"));
        var loaded = DataContractJsonExtensions.DeserializeJsonFromStream<GridLayoutSetting>(saved);
        // Missing show flags load with the same values that Default has, and equal settings must
        // hash alike.
        Assert.Equal(GridLayoutSetting.Default, loaded);
        Assert.Equal(GridLayoutSetting.Default.GetHashCode(), loaded.GetHashCode());
    }
}
