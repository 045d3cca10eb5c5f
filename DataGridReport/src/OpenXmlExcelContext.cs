/*
 * Writes a single-sheet Excel workbook with the Open XML SDK. The constructor creates the package,
 * the worksheet, a two-entry cell format table and an empty drawing layer, and callers then fill
 * it through the public methods. Cell values, row heights, column widths and merges go into the
 * worksheet tree, while pictures and text boxes become anchored shapes in the drawing part. The
 * in-memory content is saved only in Dispose, so the instance must be disposed after all writes.
 * Rows and columns are zero-based for cell values and row heights but one-based for merges,
 * pictures and text boxes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Drawing = DocumentFormat.OpenXml.Drawing;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;

namespace DataGridReport;

public class OpenXmlExcelContext : IDisposable
{
    private readonly SpreadsheetDocument _document;
    private readonly WorkbookPart _workbookPart;
    private readonly WorksheetPart _worksheetPart;
    private readonly SheetData _sheetData;
    /// <summary>
    /// Index into the CellFormats list built by CreateStylesheet; 1 is the vertically centered
    /// format that SetCellValue puts on every cell it writes.
    /// </summary>
    private readonly uint _centerStyleIndex;
    private readonly DrawingsPart _drawingsPart;

    /// <summary>
    /// Worksheet children are added in the order the worksheet schema requires: format properties,
    /// then sheet data, then the drawing reference. SetColumnsWidth and MergeCells later insert
    /// relative to _sheetData so that this order still holds.
    /// </summary>
    public OpenXmlExcelContext(string filePath, string sheetName, string fontName)
    {
        _document = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook);
        _workbookPart = _document.AddWorkbookPart();
        _workbookPart.Workbook = new Workbook();

        _worksheetPart = _workbookPart.AddNewPart<WorksheetPart>();
        _worksheetPart.Worksheet = new Worksheet(new SheetFormatProperties
        {
            DefaultRowHeight = 15,
            DyDescent = 0.25
        });

        // The single sheet is registered in the workbook under the relationship id of the
        // worksheet part, which is how the workbook finds the sheet's content.
        Sheets sheets = _document.WorkbookPart.Workbook.AppendChild(new Sheets());
        Sheet sheet = new Sheet
        {
            Id = _document.WorkbookPart.GetIdOfPart(_worksheetPart),
            SheetId = 1,
            Name = sheetName
        };
        sheets.Append(sheet);

        Stylesheet stylesheet = CreateStylesheet(fontName);
        _workbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = stylesheet;
        _centerStyleIndex = 1;

        _sheetData = new SheetData();
        _worksheetPart.Worksheet.Append(_sheetData);

        _drawingsPart = _worksheetPart.AddNewPart<DrawingsPart>();
        // The Drawing element links the worksheet to the drawings part by relationship id; without
        // it the worksheet would not reference the anchored pictures and text boxes.
        _worksheetPart.Worksheet.Append(new DocumentFormat.OpenXml.Spreadsheet.Drawing { Id = _worksheetPart.GetIdOfPart(_drawingsPart) });
        _drawingsPart.WorksheetDrawing = new Xdr.WorksheetDrawing();
    }

    /// <summary>
    /// Builds a minimal style table: one font (the given name, or Calibri when null, at size 11),
    /// the two fills the format reserves at positions 0 and 1, one empty border, and two cell
    /// formats.
    /// </summary>
    private Stylesheet CreateStylesheet(string fontName)
    {
        Fonts fonts = new Fonts(
            new Font(
                new FontSize { Val = 11 },
                new FontName { Val = fontName ?? "Calibri" }
            )
        );

        Fills fills = new Fills(
            new Fill(new PatternFill { PatternType = PatternValues.None }),
            new Fill(new PatternFill { PatternType = PatternValues.Gray125 })
        );

        Borders borders = new Borders(
            new Border(
                new LeftBorder(),
                new RightBorder(),
                new TopBorder(),
                new BottomBorder(),
                new DiagonalBorder()
            )
        );

        CellStyleFormats cellStyleFormats = new CellStyleFormats(
            new CellFormat { FontId = 0, FillId = 0, BorderId = 0 }
        );

        // Format 0 is the default; format 1 adds vertical centering and is the index held in
        // _centerStyleIndex.
        CellFormats cellFormats = new CellFormats(
            new CellFormat { FontId = 0, FillId = 0, BorderId = 0, FormatId = 0 },
            new CellFormat { FontId = 0, FillId = 0, BorderId = 0, FormatId = 0, ApplyAlignment = true,
                Alignment = new Alignment { Vertical = VerticalAlignmentValues.Center }
            }
        );

        return new Stylesheet(fonts, fills, borders, cellStyleFormats, cellFormats);
    }

    /// <summary>
    /// Each array entry sets one column, starting at column A. A pixel width w becomes (w - 1) / 8
    /// + 0.2, so 161 gives 20.2. The Columns element goes before the sheet data because the schema
    /// places it there.
    /// </summary>
    public void SetColumnsWidth(double[] widths)
    {
        Columns cols = new Columns();
        for (int i = 0; i < widths.Length; i++)
        {
            cols.Append(new Column
            {
                Min = (uint)(i + 1),
                Max = (uint)(i + 1),
                Width = (widths[i] - 1) / 8.0 + 0.2,
                CustomWidth = true
            });
        }
        _worksheetPart.Worksheet.InsertBefore(cols, _sheetData);
    }

    /// <summary>
    /// The zero-based row is created if it is missing. Pixels are converted to points at 96 pixels
    /// per inch, so 40 becomes 30, and CustomHeight marks the height as explicitly set.
    /// </summary>
    public void SetRowHeight(int rowIndex, double height)
    {
        Row row = GetRow((uint)(rowIndex + 1));
        row.Height = height * 72.0 / 96.0;
        row.CustomHeight = true;
    }

    public void SetCellValue(int rowIndex, int columnIndex, string value)
    {
        // Indices are zero-based here and GetCell makes them one-based, so (0, 0) writes A1.
        // Parsing tries the invariant culture first and only then the current culture.
        Cell cell = GetCell((uint)(rowIndex + 1), (uint)(columnIndex + 1));
        // Text that parses as a finite number is stored as a numeric cell. Everything else, NaN and
        // infinity included, is stored as an inline string without using a shared string table.
        if ((double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double doubleValue)
            || double.TryParse(value, out doubleValue)) && double.IsFinite(doubleValue))
        {
            cell.CellValue = new CellValue(doubleValue);
            cell.DataType = CellValues.Number;
        }
        else
        { 
            cell.CellValue = new CellValue(value);
            cell.DataType = CellValues.String;
        }
        cell.StyleIndex = _centerStyleIndex;
    }

    /// <summary>
    /// Unlike SetCellValue, the start row and column are used as one-based numbers: (1, 1, 2, 3)
    /// yields A1:C2. The MergeCells element is created on first use and placed right after the
    /// sheet data, ahead of the drawing element, which matches the schema order.
    /// </summary>
    public void MergeCells(int rowStart, int colStart, int rowSpan, int colSpan)
    {
        MergeCells mergeCells = _worksheetPart.Worksheet.GetFirstChild<MergeCells>();
        if (mergeCells == null)
        {
            mergeCells = new MergeCells();
            _worksheetPart.Worksheet.InsertAfter(mergeCells, _sheetData);
        }

        string mergeRange = GetCellReference(
            (uint)(colStart),
            (uint)(rowStart)) + ":" + GetCellReference((uint)(colStart + colSpan - 1), 
                (uint)(rowStart + rowSpan - 1));
        mergeCells.Append(new MergeCell { Reference = mergeRange });
    }

    public void AddPicture(Stream imageStream, int row, int col, Size size, Size cellPixelSize)
    {
        // Rewinding means the whole stream is copied even if its position was left at the end; the
        // part is always typed as PNG.
        var imagePart = _drawingsPart.AddImagePart(ImagePartType.Png);
        imageStream.Position = 0;
        imagePart.FeedData(imageStream);

        // The count is taken after the image part is added, so the first picture gets Id 2 and the
        // name "Picture 1".
        Xdr.NonVisualDrawingProperties nonVisualDrawingProperties =
            new Xdr.NonVisualDrawingProperties
            {
                Id = (uint)(_drawingsPart.ImageParts.Count() + 1),
                Name = "Picture " + _drawingsPart.ImageParts.Count()
            };

        Xdr.NonVisualPictureProperties nonVisualPictureProperties = new Xdr.NonVisualPictureProperties(
            nonVisualDrawingProperties,
            new Xdr.NonVisualPictureDrawingProperties(new Drawing.PictureLocks { NoChangeAspect = true })
        );

        Xdr.BlipFill blipFill = new Xdr.BlipFill(
            new Drawing.Blip { Embed = _drawingsPart.GetIdOfPart(imagePart), 
                CompressionState = DocumentFormat.OpenXml.Drawing.BlipCompressionValues.Print },
            new Drawing.Stretch(new Drawing.FillRectangle())
        );

        // 図を中央に配置するための計算（ピクセル単位）
        double scaleFactor = Math.Min(cellPixelSize.Width / size.Width, cellPixelSize.Height / size.Height);
        // The scale factor fits the image inside the cell while keeping its aspect ratio. For
        // example, a 200x100 image in a 100x100 cell gives factor 0.5, a size of 100x50 and
        // offsets of 0 and 25.
        double width = size.Width * scaleFactor;
        double height = size.Height * scaleFactor;
        double offsetX = (cellPixelSize.Width - width) / 2;
        double offsetY = (cellPixelSize.Height - height) / 2;

        // The transform is left at zero; the picture's position and size are given by the anchor
        // markers built in CreateAnchor.
        Xdr.ShapeProperties shapeProperties = new Xdr.ShapeProperties(
            new Drawing.Transform2D(
                new Drawing.Offset { X = 0, Y = 0 },
                new Drawing.Extents { Cx = 0, Cy = 0 }
            ),
            new Drawing.PresetGeometry(new Drawing.AdjustValueList())
            {
                Preset = DocumentFormat.OpenXml.Drawing.ShapeTypeValues.Rectangle
            }
        );

        Xdr.Picture picture = new Xdr.Picture(nonVisualPictureProperties, blipFill, shapeProperties);

        _drawingsPart.WorksheetDrawing.Append(
            CreateAnchor(row, col, offsetX, offsetY, width, height, picture)
        );
    }

    /// <summary>
    /// Places an unfilled rectangle holding the text over the one-based cell at (row, col),
    /// covering the cell's pixel size from its top-left corner. The drawing Id is row * 1000 + col,
    /// so row 3, column 2 gets 3002.
    /// </summary>
    public void AddTextBox(string text, int row, int col, Size cellPixelSize)
    {
        var shape = new Xdr.Shape();
        shape.NonVisualShapeProperties = new Xdr.NonVisualShapeProperties(
            new Xdr.NonVisualDrawingProperties
            {
                Id = (uint)(row * 1000 + col),
                Name = $"Text Box {row}_{col}"
            },
            new Xdr.NonVisualShapeDrawingProperties()
        );

        shape.ShapeProperties = new Xdr.ShapeProperties(
            new Drawing.Transform2D(
                new Drawing.Offset { X = 0, Y = 0 },
                new Drawing.Extents { Cx = 0, Cy = 0 }
            ),
            new Drawing.PresetGeometry(new Drawing.AdjustValueList())
            {
                Preset = Drawing.ShapeTypeValues.Rectangle
            },
            new Drawing.NoFill()
        );

        // The text goes into a single paragraph and run tagged ja-JP; ShapeAutoFit lets the shape
        // resize to fit its text.
        shape.TextBody = new Xdr.TextBody(
            new Drawing.BodyProperties(new Drawing.ShapeAutoFit()),
            new Drawing.ListStyle(),
            new Drawing.Paragraph(
                new Drawing.Run(
                    new Drawing.RunProperties { Language = "ja-JP" },
                    new Drawing.Text(text)
                )
            )
        );

        _drawingsPart.WorksheetDrawing.Append(
            CreateAnchor(row, col, 0, 0, cellPixelSize.Width, cellPixelSize.Height, shape)
        );
    }

    /// <summary>
    /// Both markers name the same cell, using zero-based ids (row - 1, col - 1), and differ only in
    /// their offsets. Pixels are converted to EMUs at 9525 per pixel and truncated to whole
    /// numbers. For the 100x50 picture offset 25 pixels down, the from row offset is 238125 and the
    /// to row offset is 714375.
    /// </summary>
    private static Xdr.TwoCellAnchor CreateAnchor(int row, int col, double offsetX, double offsetY, double width, double height, OpenXmlElement element)
    {
        return new Xdr.TwoCellAnchor(
            new Xdr.FromMarker
            {
                ColumnId = new Xdr.ColumnId((col -1).ToString()),
                ColumnOffset = new Xdr.ColumnOffset(((long)(offsetX * 9525)).ToString()),
                RowId = new Xdr.RowId((row-1).ToString()),
                RowOffset = new Xdr.RowOffset(((long)(offsetY * 9525)).ToString())
            },
            new Xdr.ToMarker
            {
                ColumnId = new Xdr.ColumnId((col-1).ToString()),
                ColumnOffset = new Xdr.ColumnOffset(((long)((offsetX + width) * 9525)).ToString()),
                RowId = new Xdr.RowId((row-1).ToString()),
                RowOffset = new Xdr.RowOffset(((long)((offsetY + height) * 9525)).ToString())
            },
            element,
            new Xdr.ClientData()
        );
    }

    private Row GetRow(uint rowIndex)
    {
        // This is a linear search that inserts missing rows before the first row with a higher
        // index, so rows stay sorted by index.
        Row row = _sheetData.Elements<Row>().FirstOrDefault(r => r.RowIndex != null 
                                                                 && r.RowIndex == rowIndex);
        if (row == null)
        {
            row = new Row { RowIndex = rowIndex };
            Row next = _sheetData.Elements<Row>().FirstOrDefault(r => r.RowIndex != null
                                                                      && r.RowIndex.Value > rowIndex);
            if (next != null)
            {
                _sheetData.InsertBefore(row, next);
            }
            else
            {
                _sheetData.Append(row);
            }
        }
        return row;
    }

    /// <summary>
    /// Existing cells are matched by their A1-style reference. New cells are appended at the end of
    /// the row, so cells in a row stay in the order they were first written, not in column order.
    /// </summary>
    private Cell GetCell(uint rowIndex, uint colIndex)
    {
        Row row = GetRow(rowIndex);
        string cellReference = GetCellReference(colIndex, rowIndex);
        Cell cell = row.Elements<Cell>().FirstOrDefault(c => c.CellReference == cellReference);
        if (cell == null)
        {
            cell = new Cell { CellReference = cellReference };
            row.Append(cell);
        }
        return cell;
    }

    /// <summary>
    /// Converts a one-based column number to letters in bijective base 26. For 28, (28 - 1) % 26 =
    /// 1 gives B, then (28 - 1) / 26 = 1 gives A, producing AB. A column of 0 produces no letters.
    /// </summary>
    private string GetCellReference(uint colIndex, uint rowIndex)
    {
        uint dividend = colIndex;
        string columnName = string.Empty;
        while (dividend > 0)
        {
            uint modulo = (dividend - 1) % 26;
            columnName = Convert.ToChar(65 + modulo).ToString(CultureInfo.InvariantCulture) 
                         + columnName;
            dividend = ((dividend - modulo) / 26);
        }
        return columnName + rowIndex;  // Row is 1-based for OpenXml
    }

    /// <summary>
    /// Saves the drawing, worksheet and workbook trees into their parts before disposing the
    /// document closes the package; no other member saves them.
    /// </summary>
    public void Dispose()
    {
        _drawingsPart.WorksheetDrawing.Save();
        _worksheetPart.Worksheet.Save();
        _workbookPart.Workbook.Save();
        _document.Dispose();
    }
}
