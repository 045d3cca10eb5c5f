/*
 * Exports the preview grid to an .xlsx file each time the output button is clicked. The handler
 * asks for a path and stops if the dialog is not confirmed. It then reads the grid's laid-out
 * column widths and row heights, plus every child's column, row and spans paired with an
 * IExcelCell from GetExcelCell, and passes them to ExcelFileSaver.SaveExcelFile.
 */
#nullable disable warnings
#nullable enable annotations

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using ControlExtensions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.Win32;

namespace DataGridReport;

public static class ExcelSaveBinder
{
    /// <summary>
    /// The checkbox getter is read on each click, so the option in effect at save time decides how
    /// text is written.
    /// </summary>
    public static IDisposable BindOutputExcel(Grid gridContents, Button buttonOutputExcel, string defaultFileName,
                                              Func<bool> getOutputTextAsObject, Window owner)
        => buttonOutputExcel.ClickAsObservable()
                            .SubscribeWithCatch(_ =>
                                                {
                                                    var dialog = new SaveFileDialog { Filter = "Excel File|*.xlsx", FileName = defaultFileName };
                                                    // ShowDialog returns a nullable bool; both false and
                                                    // null end the click without writing anything.
                                                    var result = dialog.ShowDialog(owner);
                                                    if (result != true)
                                                    {
                                                        return;
                                                    }

                                                    var outputTextAsObject = getOutputTextAsObject();

                                                    // The using declaration releases the cursor setter
                                                    // when the handler ends, including when saving
                                                    // throws.
                                                    using var cursorSetter = new MouseCursorSetter();
                                                    var fileName = dialog.FileName;
                                                    // ActualWidth and ActualHeight reflect the current
                                                    // layout, so a row height changed with the numeric
                                                    // control is exported as shown.
                                                    var columnWidths = gridContents.ColumnDefinitions
                                                                                   .Select(column => column.ActualWidth)
                                                                                   .ToArray();
                                                    var rowHeights = gridContents.RowDefinitions
                                                                                 .Select(row => row.ActualHeight)
                                                                                 .ToArray();
                                                    // Includes every child, the blank filler cells among
                                                    // them, each with the spans set on it in the grid.
                                                    var cells = gridContents.Children.Cast<UIElement>()
                                                                            .Select(element => new KeyValuePair<ExcelCellPosition, IExcelCell>(
                                                                                        new ExcelCellPosition(Grid.GetColumn(element),
                                                                                                              Grid.GetRow(element),
                                                                                                              Grid.GetColumnSpan(element),
                                                                                                              Grid.GetRowSpan(element)),
                                                                                        GetExcelCell(element, outputTextAsObject)))
                                                                            .ToArray();
                                                    ExcelFileSaver.SaveExcelFile(fileName, columnWidths, rowHeights, cells);
                                                });

    /// <summary>
    /// Text cells become plain values, or text boxes when the option is on. Image cells export
    /// their bitmap, which throws if no image was assigned to the control. Any other element
    /// becomes an empty text cell.
    /// </summary>
    private static IExcelCell GetExcelCell(UIElement uiElement, bool outputTextAsObject)
        => uiElement switch
           {
               GridTextCellControl textCell when !outputTextAsObject => new ExcelTextCell(textCell.CellText),
               GridTextCellControl textCell => new ExcelTextObjectCell(textCell.CellText),
               GridImageCellControl imageCell => new ExcelImageCell(imageCell.GetBitmapSource()),
               _ => new ExcelTextCell(string.Empty)
           };
}
