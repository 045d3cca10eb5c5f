/*
 * Builds one value's block of grid cells with a shape shared by every value. A header text row and
 * a footer text row appear when enabled, and a thumbnail column sits left of the image when
 * enabled. RowMultiple and ColumnMultiple give the block's height and width, and CreateCells
 * yields positions offset from the block's top-left cell.
 */
#nullable disable warnings
#nullable enable annotations

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DataGridReport;

public class ImageCellLayout
{
    private readonly bool _hasHeaderText;
    private readonly bool _hasFooterText;
    private readonly bool _hasThumbnail;

    public ImageCellLayout(bool hasHeaderText, bool hasFooterText, bool hasThumbnail)
    {
        _hasHeaderText = hasHeaderText;
        _hasFooterText = hasFooterText;
        _hasThumbnail = hasThumbnail;
    }

    /// <summary>Rows</summary>
    public int RowMultiple => 1 + (_hasHeaderText ? 1 : 0) + (_hasFooterText ? 1 : 0);

    /// <summary>
    /// Two columns when thumbnails are on, otherwise one.
    /// </summary>
    public int ColumnMultiple => 1 + GetThumbnailCount();

    private int GetThumbnailCount() => _hasThumbnail ? 1 : 0;

    /// <summary>
    /// An iterator, so no controls are created until the result is enumerated. The window forces
    /// this with ToArray.
    /// </summary>
    public IEnumerable<DataCellPositionAndControl> CreateCells(DataCellPosition position,
                                                               Control imageCell,
                                                               string headerText,
                                                               string footerText,
                                                               Control? thumbnail)
    {
        var row = position.Row;

        // With thumbnails the image moves one column right and the thumbnail takes the start
        // column. For a block at column 4, row 6 with every part on, the header is at (4,6)
        // spanning 2, the thumbnail at (4,7), the image at (5,7) and the footer at (4,8) spanning
        // 2.
        var columnImage = position.Column + GetThumbnailCount();
        var columnStart = position.Column;
        var textColumnSpan = 1 + GetThumbnailCount();

        if (_hasHeaderText)
        {
            yield return new DataCellPositionAndControl(new DataCellRectangle(new DataCellPosition(columnStart, row),
                                                                              textColumnSpan,
                                                                              1),
                                                        new GridTextCellControl { CellText = headerText, });
            row++;
        }

        yield return new DataCellPositionAndControl(new DataCellRectangle(new DataCellPosition(columnImage, row)),
                                                    imageCell);

        // If the layout has thumbnails but this value has none, the slot stays empty here and the
        // window's blank-cell pass fills it.
        if (_hasThumbnail && thumbnail != null)
        {
            yield return new DataCellPositionAndControl(new DataCellRectangle(new DataCellPosition(columnStart, row)),
                                                        thumbnail);
        }

        // The row advances past the image row unconditionally, so the footer always sits directly
        // below the image.
        row++;

        if (_hasFooterText)
        {
            yield return new DataCellPositionAndControl(new DataCellRectangle(new DataCellPosition(columnStart, row),
                                                                              textColumnSpan,
                                                                              1),
                                                        new GridTextCellControl { CellText = footerText, });
        }
    }
}
