using System.Windows.Controls;

namespace ImageDebugger;

/// <summary>
/// Shown in a cell while its file is being read.
/// </summary>
public partial class LoadingFileControl : UserControl
{
    public LoadingFileControl() => InitializeComponent();
}
