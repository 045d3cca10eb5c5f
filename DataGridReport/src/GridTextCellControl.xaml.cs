#nullable disable warnings
#nullable enable annotations

using System.Windows.Controls;

namespace DataGridReport;

/// <summary>
/// Interaction logic for GridTextCellControl.xaml
/// </summary>
public partial class GridTextCellControl : UserControl
{
    /// <summary>Initializes a new instance of the <see cref="GridTextCellControl" /> class.</summary>
    public GridTextCellControl() { this.InitializeComponent(); }

    /// <summary>Gets or sets the cell text.</summary>
    public string CellText
    {
        // The text lives only in the TextBlock, so reading it returns what is currently shown.
        get => this.TextBlockText.Text;
        set => this.TextBlockText.Text = value;
    }
}

partial class GridTextCellControl
{
    /// <summary>
    /// These set the inner grid, not the UserControl, so the TextBlock wraps within this width and
    /// height.
    /// </summary>
    public double CellWidth
    {
        get => this.GridText.Width;
        set => this.GridText.Width = value;
    }

    public double CellHeight
    {
        get => this.GridText.Height;
        set => this.GridText.Height = value;
    }
}
