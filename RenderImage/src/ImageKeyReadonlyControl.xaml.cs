/*
 * A user control that only displays a name; Text reads and writes its single text block directly.
 */
using System.Windows.Controls;

namespace RenderImage
{
    public partial class ImageKeyReadonlyControl : UserControl
    {
        public ImageKeyReadonlyControl() {
            InitializeComponent();
        }

        public string Text {
            get => TextBlockName.Text;
            set {
                TextBlockName.Text = value;
            }
        }
    }
}
