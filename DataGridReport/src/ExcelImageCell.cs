/*
 * Encodes a WPF bitmap as PNG in memory and places it in a sheet cell through the context.
 */
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace DataGridReport;

public class ExcelImageCell : IExcelCell
{
    private readonly BitmapSource _image;

    public ExcelImageCell(BitmapSource image)
    {
        _image = image;
    }

    public void AddCellValue(OpenXmlExcelContext context, ExcelCellPosition position, Size cellPixelSize)
    {
        var pngBitmapEncoder = new PngBitmapEncoder();
        pngBitmapEncoder.Frames.Add(BitmapFrame.Create(_image));
        using var mem = new MemoryStream();
        pngBitmapEncoder.Save(mem);
        // Rewinds the stream after saving, so that reading starts at the PNG header instead of at
        // the end.
        mem.Position = 0;

        // The image size is given in WPF device-independent units from BitmapSource, and the
        // stream is disposed when this method returns.
        context.AddPicture(mem, position.RowNumber, position.ColumnNumber, new Size(_image.Width, _image.Height), cellPixelSize);
    }
}
