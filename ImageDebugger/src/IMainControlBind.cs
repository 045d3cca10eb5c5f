/*
 * Disposable main control binding that can produce Excel report and grid data.
 */
using System;
using DataGridReport;

namespace ImageDebugger;

public interface IMainControlBind : IDisposable
{
    bool CanExcelExport { get; }
    DataList? CreateExcelReportDataList();
    DataGridListValues CreateDataGridListValues();
}
