/*
 * The contract each exported cell kind implements to write itself into the workbook context.
 */
#nullable disable warnings
#nullable enable annotations

using System.Windows;
using DocumentFormat.OpenXml;

namespace DataGridReport;

public interface IExcelCell
{
    void AddCellValue(OpenXmlExcelContext context, ExcelCellPosition position, Size cellPixelSize);
}
