/*
 * Code-behind for a XAML user control; it only loads the markup.
 */
using System.Windows.Controls;

namespace ImageDebugger;

/// <summary>
/// ExcelGridImage.xaml の相互作用ロジック
/// </summary>
public partial class ExcelGridImage : UserControl
{
	public ExcelGridImage()
	{
		InitializeComponent();
	}
}
