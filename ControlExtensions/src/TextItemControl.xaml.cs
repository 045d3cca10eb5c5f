using System.Windows;
using System.Windows.Controls;

namespace ControlExtensions;

/// <summary>
/// TextItemControl.xaml の相互作用ロジック
/// </summary>
public partial class TextItemControl : UserControl
{
    public TextItemControl()
    {
        InitializeComponent();
    }

    public string Text
    {
        get => TextBlockText.Text;
        set => TextBlockText.Text = value;
    }

    public VerticalAlignment TextVerticalAlignment
    {
        get=> TextBlockText.VerticalAlignment;
        set=> TextBlockText.VerticalAlignment = value;
    }
}
