/*
 * Turns positioned controls into the contents of a WPF Grid and creates the per-value cell
 * controls it places. SetGrid wipes the Grid, adds auto-sized rows and columns with a minimum of
 * 10, and then attaches each control's position and spans.
 */
using System.Windows;
using System.Windows.Controls;
using DataKeyValue;

namespace DataGridReport;

/// <summary>
/// プレビュー用の表の作成
/// </summary>
public static class ExcelPreviewGridFactory
{
    /// <summary>Grid に表を構成する Control の輪郭表示用の UI をセットします</summary>
    /// <param name="gridContents">表を構成する Control のセットされる Grid</param>
    /// <param name="positionAndControls">Control 群と表面上の位置</param>
    /// <param name="columnCount">表の列数</param>
    /// <param name="rowCount">表の行数</param>
    public static void SetGrid(Grid gridContents, DataCellPositionAndControl[] positionAndControls, int columnCount, int rowCount)
    {
        // Clearing first makes each call a full replacement, with no cells or definitions left
        // over from the previous layout.
        gridContents.Children.Clear();
        gridContents.ColumnDefinitions.Clear();
        gridContents.RowDefinitions.Clear();
        
        // With a count of zero, no definitions are added, and WPF treats the Grid as one implicit
        // cell that every control shares.
        for (var column = 0; column < columnCount; column++)
        {
            gridContents.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Auto,
                MinWidth = 10,
            });
        }

        for (var row = 0; row < rowCount; row++)
        {
            gridContents.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto,
                MinHeight = 10
            });
        }

        foreach (var positionAndControl in positionAndControls)
        {
            var control = positionAndControl.Control;
            var range = positionAndControl.Position;
            // WPF clamps an index or span that goes beyond the definitions to the last row or
            // column.
            control.SetValue(Grid.ColumnProperty, range.Position.Column);
            control.SetValue(Grid.RowProperty, range.Position.Row);
            control.SetValue(Grid.ColumnSpanProperty, range.ColumnSpan);
            control.SetValue(Grid.RowSpanProperty, range.RowSpan);
            gridContents.Children.Add(control);
        }
    }

    /// <summary>データパーツに対応した Excel プレビュー用の Control を作成します</summary>
    /// <param name="dataValue">データパーツの値</param>
    /// <returns>データパーツに対応したプレビュー用の Control</returns>
    public static Control CreateCellControl(DataValue dataValue)
    {
        // An image takes precedence: text is shown only when there is no image, and null text
        // becomes an empty string.
        if (dataValue.Image is null)
        {
            return new GridTextCellControl
            {
                CellText = dataValue.Text ?? string.Empty
            };
        }

        return new GridImageCellControl
        {
            ImageSource = dataValue.Image
        };
    }
}
