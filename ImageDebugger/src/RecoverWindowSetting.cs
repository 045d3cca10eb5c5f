/*
 * Serializable snapshot of a window's size and maximized state that can be captured from one
 * window and applied back to another.
 */
using System.Runtime.Serialization;
using System.Windows;

namespace ImageDebugger;

[DataContract(Name = "RecoverWindowSetting", Namespace = "")]
public class RecoverWindowSetting
{
    [DataMember(Name = "WindowSize", IsRequired = true)] readonly Size _windowSize;
    [DataMember(Name = "IsMaximizeWindow", IsRequired = true)] readonly bool _isMaximizeWindow;

    public RecoverWindowSetting(Size windowSize, bool isMaximizeWindow)
    {
        _windowSize = windowSize;
        _isMaximizeWindow = isMaximizeWindow;
    }

    /// <summary>
    /// Reads the Width and Height properties rather than the rendered size, together with whether
    /// the state is Maximized.
    /// </summary>
    public static RecoverWindowSetting FromWindow(Window window) => 
        new(new Size(window.Width, window.Height), window.WindowState is WindowState.Maximized);

    public void RecoverWindow(Window window)
    {
        window.Width = _windowSize.Width;
        window.Height = _windowSize.Height;
        // Size is set before the state; any state that was not Maximized when captured, including
        // Minimized, comes back as Normal.
        window.WindowState = _isMaximizeWindow ? WindowState.Maximized : WindowState.Normal;
    }
}
