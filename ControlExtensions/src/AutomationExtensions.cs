/*
 * Sets an element's UI Automation id to the simple name of its runtime type, so instances of one
 * class share it.
 */
using System.Windows;
using System.Windows.Automation;

namespace ControlExtensions;

public static class AutomationExtensions
{
    public static void SetAutomationId(this DependencyObject window)
    {
        AutomationProperties.SetAutomationId(window, window.GetType().Name);
    }
}
