/*
 * A user control that shows one key/value pair; its two write-only properties write the given
 * strings straight into its two text blocks.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenderImage
{
    public partial class ImageFooterElementControl : UserControl
    {
        public ImageFooterElementControl() {
            InitializeComponent();
        }

        public string KeyName {
            set {
                TextBlockKeyName.Text = value;
            }
        }

        public string ValueText {
            set {
                TextBlockValue.Text = value;
            }
        }
    }
}
