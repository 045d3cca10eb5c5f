using System.Globalization;
using DataGridReport;
using DataKeyValue;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using DocumentFormat.OpenXml.Spreadsheet;
using ImageInterface;
using ReactiveUtility;
using Xunit;

namespace ImageDebugger.Tests.Report;

public class ExcelExportTests
{
    private record TextCell(int Column, int Row, int ColumnSpan, int RowSpan, string Text);

    /// <summary>
    /// Writes the cells with the calls ExcelFileSaver makes on the context (sizes, a merge for each
    /// spanning cell, the text at its top-left cell), then reads the sheet back. ExcelFileSaver itself
    /// builds a System.Windows.Size for each cell, and WindowsBase's WPF part is not in Linux's runtime.
    /// </summary>
    private static (Dictionary<string, string> Texts, string[] Merges, Worksheet Sheet) SaveAndRead(
        double[] widths, double[] heights, IEnumerable<TextCell> cells)
    {
        var path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.xlsx");
        try
        {
            using (var context = new OpenXmlExcelContext(path, "Sheet", "Calibri"))
            {
                context.SetColumnsWidth(widths);
                for (var i = 0; i < heights.Length; i++)
                {
                    context.SetRowHeight(i, heights[i]);
                }

                foreach (var cell in cells.OrderBy(c => c.Row).ThenBy(c => c.Column))
                {
                    var position = new ExcelCellPosition(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
                    if (position.ColumnSpan > 1 || position.RowSpan > 1)
                    {
                        context.MergeCells(position.RowNumber, position.ColumnNumber, position.RowSpan, position.ColumnSpan);
                    }

                    context.SetCellValue(position.RowIndex, position.ColumnIndex, cell.Text);
                }
            }

            using var document = SpreadsheetDocument.Open(path, false);
            // Columns, sheet data, merges and drawing must stand in the order the schema asks for.
            Assert.Empty(new OpenXmlValidator(FileFormatVersions.Microsoft365).Validate(document));
            var sheet = document.WorkbookPart!.WorksheetParts.Single().Worksheet;
            return (sheet.Descendants<Cell>().ToDictionary(c => c.CellReference!.Value!, c => c.CellValue!.Text),
                sheet.Descendants<MergeCell>().Select(m => m.Reference!.Value!).ToArray(),
                (Worksheet)sheet.CloneNode(true));
        }
        finally
        {
            File.Delete(path);
        }
    }

    /// <summary>A title merged over the whole width in the first row, the allocated header value table below it.</summary>
    private static (Dictionary<string, string> Texts, string[] Merges, Worksheet Sheet) ExportTable(IGridCellAllocator allocator)
    {
        var width = new DataKey("width", new ReactiveProperty<string>("Width"));
        var file = new DataKey("file", new ReactiveProperty<string>("File"));
        DataValues[] values =
        [
            new(new() { [width] = DataValue.ForText("10"), [file] = DataValue.ForText("a.png") }),
            new(new() { [width] = DataValue.ForText("2.5"), [file] = DataValue.ForText("b.png") }),
        ];
        var index = DataKeyValueIndexDictionary.Create([width, file], values);
        var columns = allocator.GetColumnCount(index);
        var rows = allocator.GetRowCount(index);
        TextCell Below(DataCellPosition p, string text) => new(p.Column, p.Row + 1, 1, 1, text);
        var cells = new[] { new TextCell(0, 0, columns, 1, "Report") }
            .Concat(new[] { width, file }.Select(k => Below(allocator.GetHeaderCellPosition(k, index), k.Name.Value)))
            .Concat(values.SelectMany(v => v.Dictionary.Select(p => Below(allocator.GetDataCellPosition(new(p.Key, v), index), p.Value.Text!))));
        return SaveAndRead(Enumerable.Repeat(65.0, columns).ToArray(), Enumerable.Repeat(20.0, rows + 1).ToArray(), cells);
    }

    [Fact]
    public void HeaderValueTableIsWrittenTransposedByColumnAndRowHeaderAllocators()
    {
        var byColumn = ExportTable(new ColumnHeaderAllocator());
        Assert.Equal(new Dictionary<string, string>
        {
            ["A1"] = "Report",
            ["A2"] = "Width", ["B2"] = "File",
            ["A3"] = "10", ["B3"] = "a.png",
            ["A4"] = "2.5", ["B4"] = "b.png",
        }, byColumn.Texts);
        Assert.Equal(["A1:B1"], byColumn.Merges);

        var byRow = ExportTable(new RowHeaderAllocator());
        Assert.Equal(new Dictionary<string, string>
        {
            ["A1"] = "Report",
            ["A2"] = "Width", ["B2"] = "10", ["C2"] = "2.5",
            ["A3"] = "File", ["B3"] = "a.png", ["C3"] = "b.png",
        }, byRow.Texts);
        Assert.Equal(["A1:C1"], byRow.Merges);

        // Text that reads as a number becomes a number cell; the rest stays text.
        var types = byColumn.Sheet.Descendants<Cell>().ToDictionary(c => c.CellReference!.Value!, c => c.DataType!.Value);
        Assert.Equal(CellValues.Number, types["A4"]);
        Assert.Equal(CellValues.String, types["B4"]);
        // NaN parses but is no number a sheet holds, so it stays text.
        var notFinite = SaveAndRead([65], [20], [new(0, 0, 1, 1, "NaN")]);
        Assert.Equal(CellValues.String, notFinite.Sheet.Descendants<Cell>().Single().DataType!.Value);

        // Where the decimal separator is a comma and the dot groups thousands, dotted text keeps its value.
        var culture = CultureInfo.CurrentCulture;
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        (comma.NumberFormat.NumberDecimalSeparator, comma.NumberFormat.NumberGroupSeparator) = (",", ".");
        CultureInfo.CurrentCulture = comma;
        try
        {
            Assert.Equal("2.5", ExportTable(new ColumnHeaderAllocator()).Texts["A4"]);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void CompareGridCellsPastColumnZKeepTheirReferencesMergesAndSizes()
    {
        var widths = Enumerable.Repeat(65.0, 30).ToArray();
        var heights = Enumerable.Repeat(20.0, 5).ToArray();
        var saved = SaveAndRead(widths, heights,
        [
            new(27, 2, 2, 2, "folder"),
            new(25, 4, 1, 1, "z"),
            new(0, 0, 1, 3, "rows"),
        ]);

        Assert.Equal(new Dictionary<string, string> { ["A1"] = "rows", ["AB3"] = "folder", ["Z5"] = "z" }, saved.Texts);
        Assert.Equal(["A1:A3", "AB3:AC4"], saved.Merges);
        // Pixels become character widths ((65 - 1) / 8 + 0.2) and points (20 px at 96 dpi = 15 pt).
        Assert.All(saved.Sheet.Descendants<Column>(), c => Assert.Equal(8.2, c.Width!.Value, 6));
        Assert.Equal(30, saved.Sheet.Descendants<Column>().Count());
        Assert.All(saved.Sheet.Descendants<Row>(), r => Assert.Equal(15, r.Height!.Value, 6));
    }
}
