/*
 * Checks how chart series become a string DataTable for the value view, where series over the same
 * file list share one file-name column.
 */
using Chart;
using OxyPlot;
using ReactiveUtility;
using Xunit;

namespace ImageDebugger.Tests.Chart;

public class ChartValuesTests
{
    private record ChartFile(string DisplayName) : IChartFile;

    /// <summary>
    /// The series carry no chart keys, because only names, files and values reach the table.
    /// </summary>
    private static readonly ChartKeySet NoKeys = new([], new ReactiveProperty<string>(""));

    private static ChartSeriesSet Series(string name, params (IChartFile File, double? Value)[] points) =>
        new(new(new ReactiveProperty<string>(name), OxyColors.Black, NoKeys, "line"),
            points.Select(p => new ChartPointValueProperty(new ReactiveProperty<double?>(p.Value), p.File)).ToArray());

    [Fact]
    public void ValueTableGivesEachFileListItsOwnNameColumnAndPadsShortSeries()
    {
        // Mean and Max both cover a and b, so they group under FileName0. Min adds c, so it gets
        // FileName1 and a fourth row in which the first group is blank.
        ChartFile a = new("a.png"), b = new("b.png"), c = new("c.png");
        var table = ChartValueDataTableFactory.CreateChartValueDataTable(
        [
            Series("Mean", (a, 1), (b, null)),
            Series("Min", (a, 0), (b, 1), (c, 7)),
            Series("Max", (a, 2), (b, 3)),
        ]);

        Assert.Equal(["FileName0", "Mean", "Max", "FileName1", "Min"], table.Columns.Cast<System.Data.DataColumn>().Select(col => col.ColumnName));
        // The first row holds header text. A null value, and each row past a series' end, become
        // empty strings.
        var name = ImageDebuggerResource.Properties.Resources.Text_FileName;
        Assert.Equal(
            [
                [name, "Mean", "Max", name, "Min"],
                ["a.png", "1", "2", "a.png", "0"],
                ["b.png", "", "3", "b.png", "1"],
                ["", "", "", "c.png", "7"],
            ],
            table.Rows.Cast<System.Data.DataRow>().Select(row => row.ItemArray.Cast<string>().ToArray()));
    }
}
