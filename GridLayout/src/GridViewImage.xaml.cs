/*
 * Code-behind for a XAML user control; the constructor only loads its markup.
 */
using System.Windows.Controls;

namespace GridLayout
{
    public partial class GridViewImage : UserControl
    {
        public GridViewImage()
        {
            this.InitializeComponent();
        }
    }
}
