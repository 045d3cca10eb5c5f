/*
 * A single text cell of the status grid; CellText reads and writes the inner TextBlock.
 */
using System.Windows.Controls;

namespace RenderImage;

/// <summary>
/// ImageStatusCell.xaml の相互作用ロジック
/// </summary>
public partial class ImageStatusCell : UserControl
{
	public ImageStatusCell()
	{
		InitializeComponent();
	}

	public string CellText { get => this.TextBlockCell.Text; set => this.TextBlockCell.Text = value; }
}
