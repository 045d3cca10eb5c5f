/*
 * Shows the wait cursor for the whole application while an instance lives or while a function
 * runs, and disposing clears the override.
 */
using System.Windows;
using System.Windows.Input;

namespace ControlExtensions;

public class MouseCursorSetter : IDisposable
{
    public MouseCursorSetter()
    {
        Mouse.OverrideCursor = Cursors.Wait;
    }


    public void Dispose()
    {
        Mouse.OverrideCursor = null;
    }

    public static T GetWithWaitCursor<T>(Func<T> func)
    {
        using (new MouseCursorSetter())
        {
            return func();
        }
    }
}
