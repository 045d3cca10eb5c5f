using System;
using System.Windows.Controls;
using ReactiveUtility;

namespace ControlExtensions;

public interface IItemControl
{
    IReadonlyReactiveProperty<string> NameProperty { get; }

    IDisposable BindComboBoxItem(ComboBoxItem comboBoxItem);
}
