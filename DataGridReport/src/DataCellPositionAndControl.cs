/*
 * Pairs a WPF control with the rectangle of grid cells it occupies.
 */
using System.Windows.Controls;

namespace DataGridReport;

public class DataCellPositionAndControl
{
    private readonly DataCellRectangle _position;
    private readonly Control _control;

    public DataCellPositionAndControl(DataCellRectangle position, Control control)
    {
        _position = position;
        _control = control;
    }

    public DataCellRectangle Position => _position;
    public Control Control => _control;
}
