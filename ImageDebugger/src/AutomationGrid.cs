/*
 * Returns a FrameworkElementAutomationPeer so UI automation tools see this Grid as an element.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace ImageDebugger;

public class AutomationGrid : Grid
{
    protected override AutomationPeer OnCreateAutomationPeer()
    {
        return new FrameworkElementAutomationPeer(this);
    }
}
