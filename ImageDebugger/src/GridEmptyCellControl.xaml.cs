/*
 * Placeholder with no behaviour of its own, used to fill grid cells that hold nothing else.
 */
using System.Windows.Controls;

namespace ImageDebugger;

/// <summary>
/// GridEmptyCellControl.xaml の相互作用ロジック
/// </summary>
public partial class GridEmptyCellControl : UserControl
{
    public GridEmptyCellControl()
    {
        InitializeComponent();
    }
}
