/*
 * Code-behind for a labelled checkbox item: IsChecked and Text forward to the named CheckBox and
 * TextBlock, and the constructor tags the control with its type name as its automation id.
 */
using System.Reactive;
using System.Windows;
using System.Windows.Controls;

namespace ControlExtensions;

public partial class CheckableItemControl
{
    public CheckableItemControl()
    {
        InitializeComponent();
        this.SetAutomationId();
    }

    public bool IsChecked
    {
        get => CheckBoxCheckableItem.GetChecked();
        set => CheckBoxCheckableItem.IsChecked = value;
    }

    public string Text
    {
        set => TextBlock.Text = value;
        get => TextBlock.Text;
    }

    public IObservable<EventPattern<RoutedEventArgs>> CheckChangedAsObservable()
    {
        return CheckBoxCheckableItem.CheckChangedAsObservable();
    }
}
