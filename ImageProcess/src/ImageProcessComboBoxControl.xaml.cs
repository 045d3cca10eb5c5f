/*
 * Code-behind whose constructor only loads the control's XAML-defined layout.
 */
using System.Windows.Controls;

namespace ImageProcess
{
    public partial class ImageProcessComboBoxControl : UserControl
    {
        public ImageProcessComboBoxControl()
        {
            InitializeComponent();
        }
    }
}
