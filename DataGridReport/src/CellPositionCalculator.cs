/*
 * Converts positions in a two-level grid into absolute sheet cells. The outer grid holds folder
 * cells, and each folder cell holds an inner grid of image cells. A folder cell expands to
 * GetGridCellRows by GetGridCellColumns sheet cells, and each inner data cell expands to
 * RowMultiple by ColumnMultiple cells. On either level, headers take exactly one row or column
 * whenever any header exists. Folder header rows are placed above the inner grid of every folder
 * cell. Every public method starts from GetFolderCellPosition and adds inner offsets to it.
 */
namespace DataGridReport;

public class CellPositionCalculator
{
    private readonly DataGridListValues _dataList;
    private readonly ImageCellLayout _layout;
    private readonly int _folderHeaderCount;

    public CellPositionCalculator(DataGridListValues dataList, ImageCellLayout layout, int folderHeaderCount)
    {
        _dataList = dataList;
        _layout = layout;
        _folderHeaderCount = folderHeaderCount;
    }

    /// <summary>
    /// Any() checks only for presence, so a header dictionary with several entries still reserves a
    /// single column; an empty dictionary reserves none.
    /// </summary>
    private int CellRowHeaderColumns() =>
        _dataList.GridHeaderAndSize.RowHeaders.Any() ? 1 : 0;

    private int CellColumnHeaderRows() =>
        _dataList.GridHeaderAndSize.ColumnHeaders.Any() ? 1 : 0;

    private int InnerRowHeaderColumns() =>
        _dataList.InnerCellHeaderAndSize.RowHeaders.Any() ? 1 : 0;

    private int InnerColumnHeaderRows() =>
        _dataList.InnerCellHeaderAndSize.ColumnHeaders.Any() ? 1 : 0;

    /// <summary>
    /// Sheet rows per folder cell. Example: an inner column header, 1 folder header, 4 inner rows
    /// and RowMultiple 3 give 1 + 1 + 3 * (4 - 1) = 11.
    /// </summary>
    private int GetGridCellRows() =>
        InnerColumnHeaderRows() + _folderHeaderCount + _layout.RowMultiple * (_dataList.InnerCellHeaderAndSize.Size.RowCount - InnerColumnHeaderRows());

    /// <summary>
    /// Example: an inner row header, 3 inner columns and ColumnMultiple 2 give 1 + 2 * (3 - 1) = 5.
    /// </summary>
    private int GetGridCellColumns() =>
        InnerRowHeaderColumns() + _layout.ColumnMultiple * (_dataList.InnerCellHeaderAndSize.Size.ColumnCount - InnerRowHeaderColumns());

    public DataCellRectangle GetCellColumnHeaderPosition(DataCellPosition gridPosition) =>
        new DataCellRectangle(
            new DataCellPosition(GetFolderCellPosition(gridPosition).Column, 0),
            GetGridCellColumns(),
            1
        );

    public DataCellRectangle GetCellRowHeaderPosition(DataCellPosition gridPosition) =>
        new DataCellRectangle(
            new DataCellPosition(0, GetFolderCellPosition(gridPosition).Row),
            1,
            GetGridCellRows()
        );

    /// <summary>
    /// Grid indices count the header row and column as index 0, so the header is subtracted before
    /// scaling. Example: with outer headers and the 5 by 11 sizes above, grid (2,1) gives column 1
    /// + 1 * 5 = 6 and row 1 + 0 * 11 = 1.
    /// </summary>
    public DataCellPosition GetFolderCellPosition(DataCellPosition gridPosition) =>
        new DataCellPosition(
            CellRowHeaderColumns() + (gridPosition.Column - CellRowHeaderColumns()) * GetGridCellColumns(),
            CellColumnHeaderRows() + (gridPosition.Row - CellColumnHeaderRows()) * GetGridCellRows()
        );

    public DataCellRectangle GetImageHeaderColumnPosition(DataCellPosition gridPosition, DataCellPosition innerPosition)
    {
        var folderPosition = GetFolderCellPosition(gridPosition);
        var p = GetImageCellPosition(gridPosition, innerPosition);

        return new DataCellRectangle(
            new DataCellPosition(p.Column, folderPosition.Row + _folderHeaderCount),
            _layout.ColumnMultiple,
            1
        );
    }

    public DataCellRectangle GetImageHeaderRowPosition(DataCellPosition gridPosition, DataCellPosition innerPosition)
    {
        var folderPosition = GetFolderCellPosition(gridPosition);
        var p = GetImageCellPosition(gridPosition, innerPosition);

        return new DataCellRectangle(
            new DataCellPosition(folderPosition.Column, p.Row),
            1,
            _layout.RowMultiple
        );
    }

    /// <summary>
    /// The row also skips the folder header rows. Example: folder cell (6,1) and inner (1,1) give
    /// column 6 + 1 + 0 = 7 and row 1 + 1 + 1 + 0 = 3.
    /// </summary>
    public DataCellPosition GetImageCellPosition(DataCellPosition gridPosition, DataCellPosition innerPosition)
    {
        var cellPosition = GetFolderCellPosition(gridPosition);

        return new DataCellPosition(
            cellPosition.Column + InnerRowHeaderColumns() + (innerPosition.Column - InnerRowHeaderColumns()) * _layout.ColumnMultiple,
            cellPosition.Row + _folderHeaderCount + InnerColumnHeaderRows() + (innerPosition.Row - InnerColumnHeaderRows()) * _layout.RowMultiple
        );
    }

    /// <summary>
    /// The outer ColumnCount includes the header column, which takes one sheet column instead of a
    /// full folder cell width.
    /// </summary>
    public int GetTotalColumnCount() =>
        CellRowHeaderColumns() +
        GetGridCellColumns() * (_dataList.GridHeaderAndSize.Size.ColumnCount - CellRowHeaderColumns());

    public int GetTotalRowCount() =>
        CellColumnHeaderRows() +
        GetGridCellRows() * (_dataList.GridHeaderAndSize.Size.RowCount - CellColumnHeaderRows());
}
