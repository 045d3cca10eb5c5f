/*
 * Header cell used for column labels; CellText reads and writes the text of its TextBlockText
 * element.
 */
using System.Windows.Controls;

namespace ImageDebugger;

/// <summary>
/// GridColumnHeaderControl.xaml の相互作用ロジック
/// </summary>
public partial class GridColumnHeaderControl : UserControl
{
    public GridColumnHeaderControl()
    {
        InitializeComponent();
    }

    public string CellText
    {
        get => TextBlockText.Text;
        set => TextBlockText.Text = value;
    }
}
