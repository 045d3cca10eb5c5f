/*
 * Item whose combo box entry shows a reactive name: each emitted name is copied into the item's
 * Content until the returned subscription is disposed.
 */
using System.Reactive.Linq;
using System.Windows.Controls;
using ReactiveUtility;

namespace ControlExtensions;

public class SimpleItemControl : IItemControl
{
	private readonly IReadonlyReactiveProperty<string> _nameProperty;

	public SimpleItemControl(IReadonlyReactiveProperty<string> nameProperty)
	{
		_nameProperty = nameProperty;
	}

	public IReadonlyReactiveProperty<string> NameProperty => _nameProperty;

	public IDisposable BindComboBoxItem(ComboBoxItem comboBoxItem)
	{
		return _nameProperty.ValueChangedAsObservable()
			.SubscribeWithCatch(name => comboBoxItem.Content = name);
	}
}
