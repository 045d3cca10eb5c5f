/*
 * Main control binding with no report support: Excel export is off, both report methods return
 * null, and disposing releases only the wrapped bind.
 */
using System;
using DataGridReport;

namespace ImageDebugger;

public class NullMainControlBind : IMainControlBind
{
    readonly IDisposable _bind;

    public NullMainControlBind(IDisposable bind) => _bind = bind;


    public bool CanExcelExport => false;

    public DataList CreateExcelReportDataList() => null!;
    public DataGridListValues CreateDataGridListValues() => null!;
    public void Dispose() => _bind.Dispose();
}
