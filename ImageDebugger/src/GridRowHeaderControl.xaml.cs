/*
 * Header cell used for row labels; CellText reads and writes the text of its TextBlockText
 * element.
 */
using System.Windows.Controls;

namespace ImageDebugger;

/// <summary>
/// GridRowHeaderControl.xaml の相互作用ロジック
/// </summary>
public partial class GridRowHeaderControl : UserControl
{
    public GridRowHeaderControl()
    {
        InitializeComponent();
    }

    public string CellText
    {
        get => TextBlockText.Text;
        set => TextBlockText.Text = value;
    }
}
