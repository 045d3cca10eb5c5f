using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Wordprocessing;
using ImageInterface;
using Resources;
using System.Windows;
using System.Windows.Media;
using Drawing = DocumentFormat.OpenXml.Drawing.Spreadsheet;
using ExBorder = DocumentFormat.OpenXml.Spreadsheet.Border;
using ExFill = DocumentFormat.OpenXml.Spreadsheet.Fill;
using ExFont = DocumentFormat.OpenXml.Spreadsheet.Font;
using ExPatternValues = DocumentFormat.OpenXml.Spreadsheet.PatternValues;
using ExSize = DocumentFormat.OpenXml.Spreadsheet.Size;
namespace DataGridReport;

/// <summary>
/// Excelファイルの１つのセルを追加を実行するクラスが実装するインターフェース。
/// </summary>
public interface IExcelCell
{
    /// <summary>
    /// Excel用文脈オブジェクトにセル値を追加する。
    /// </summary>
    /// <param name="context">Excel用文脈オブジェクト。</param>
    /// <param name="position">対象セルの位置。</param>
    /// <param name="cellPixelSize">
    /// セルに画像や色をつけるときに指定するセルサイズ。
    /// 文字列は指定サイズ内で上下左右中央配置される。
    /// </param>
    void AddCellValue(OpenXmlExcelContext context, ExcelCellPosition position,
        System.Windows.Size cellPixelSize);
}
