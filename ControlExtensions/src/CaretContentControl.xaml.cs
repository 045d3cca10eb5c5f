/*
 * Code-behind for a XAML control that hosts any non-null object in its ContentPresenter; null
 * throws ArgumentNullException.
 */
using System.Windows.Controls;

namespace ControlExtensions;

public partial class CaretContentControl
{
    public CaretContentControl()
    {
        InitializeComponent();
    }

    public void SetContent(object control)
    {
        if (control == null)
            throw new ArgumentNullException(nameof(control));

        ContentPresenter.Content = control;
    }
}
