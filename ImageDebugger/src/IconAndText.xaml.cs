/*
 * User control with an icon panel and a text line; AddIconControl puts an element into the
 * GridIcon panel, and Text reads and writes TextBlockText.
 */
using System.Windows;
using System.Windows.Controls;

namespace ImageDebugger;

/// <summary>
/// IconAndText.xaml の相互作用ロジック
/// </summary>
public partial class IconAndText : UserControl
{
    public IconAndText()
    {
        InitializeComponent();
    }
    
    /// <summary>
    /// Elements are appended to GridIcon's children and none are removed, so repeated calls
    /// accumulate icons.
    /// </summary>
    public void AddIconControl(UIElement uiElement)
    {
        GridIcon.Children.Add(uiElement);
    }

    public string Text
    {
        get
        {
            return TextBlockText.Text;
        }
        set
        {
            TextBlockText.Text = value;
        }
    }
}
