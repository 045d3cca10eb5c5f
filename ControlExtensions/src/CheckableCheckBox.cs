/*
 * Adapts a ToggleButton to ICheckable, reading and writing IsChecked and IsEnabled directly. Its
 * change stream merges the Checked and Unchecked events into Unit values, so observers learn only
 * that the state changed and must call GetChecked for the new value.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Primitives.Reactive;

namespace ControlExtensions;

public class CheckableCheckBox : ICheckable
{
    private readonly ToggleButton _checkBox;

    public CheckableCheckBox(ToggleButton checkBox)
    {
        _checkBox = checkBox;
    }

    public bool GetChecked()
    {
        return _checkBox.GetChecked();
    }

    public void SetChecked(bool v)
    {
        _checkBox.IsChecked = v;
    }

    public void SetEnable(bool v)
    {
        _checkBox.IsEnabled = v;
    }

    public IObservable<Unit> CheckChangedAsObservable()
    {
        return _checkBox.CheckedAsObservable()
            .Merge(_checkBox.UncheckedAsObservable())
            .ToUnit();
    }
}
