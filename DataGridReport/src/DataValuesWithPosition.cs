/*
 * Describes a single item: its image data, file name, footer text and thumbnail values, plus two
 * positions. GridCellPosition selects the folder cell in the outer grid, and InnerCellPosition
 * selects the cell inside it. These are the two arguments that
 * CellPositionCalculator.GetImageCellPosition takes to find the sheet cell.
 */
using DataKeyValue;

namespace DataGridReport;

public class DataValuesWithPosition
{
    private readonly DataValue _imageData;
    private readonly DataValue _fileName;
    private readonly DataValue _footerText;
    private readonly DataValue _thumbnail;
    private readonly DataCellPosition _gridCellPosition;
    private readonly DataCellPosition _innerCellPosition;

    public DataValuesWithPosition(DataValue imageData, DataValue fileName, DataValue footerText, DataValue thumbnail, 
        DataCellPosition gridCellPosition, DataCellPosition innerCellPosition)
    {
        _imageData = imageData;
        _fileName = fileName;
        _footerText = footerText;
        _thumbnail = thumbnail;
        _gridCellPosition = gridCellPosition;
        _innerCellPosition = innerCellPosition;
    }

    public DataValue ImageData => _imageData;
    public DataValue FileName => _fileName;
    public DataValue FooterText => _footerText;
    public DataValue Thumbnail => _thumbnail;
    public DataCellPosition GridCellPosition => _gridCellPosition;
    public DataCellPosition InnerCellPosition => _innerCellPosition;
}
