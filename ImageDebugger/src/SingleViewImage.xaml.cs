/*
 * Code-behind for a single-view image user control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace ImageDebugger;

public partial class SingleViewImage : UserControl
{
    public SingleViewImage()
    {
        InitializeComponent();
    }
}
