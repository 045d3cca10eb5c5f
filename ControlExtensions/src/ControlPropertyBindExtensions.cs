/*
 * Two-way bindings between WPF selection and check controls and reactive properties, plus helpers
 * that read check state. Each binding pairs a control-event subscription with a property-change
 * subscription and returns both as one disposable. A per-binding LockScope is held while the
 * property pushes into the control. The control handlers skip events raised during that time, so a
 * programmatic update is not written back to the property.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Controls.Reactive;
using ReactiveUtility;

namespace ControlExtensions;

public static class ControlPropertyBindExtensions
{
	public static IDisposable BindComboBox<T, TItem>(
		this ComboBox comboBox,
		IReactiveProperty<T> property,
		SelectableItemsGetter<T> selectableItemsGetter,
		Func<T, TItem> getItem) =>
		BindComboBox(comboBox, property, selectableItemsGetter.SelectableItems, selectableItemsGetter.DefaultItemWhenNotContain, getItem, null);

	public static IDisposable BindComboBox<T, TItem>(
		this ComboBox comboBox,
		IReactiveProperty<T> property,
		T[] selectableItems,
		T defaultItemWhenNotContain,
		Func<T, TItem> getItem,
		ComboBoxExtraItem<TItem>? extraItem)
	{
		var applyLock = new LockScope();
		// An out-of-list value is replaced by the given default before the items are filled and
		// the first selection is computed.
		if (!selectableItems.Contains(property.Value))
			property.SetValue(defaultItemWhenNotContain);
			
		comboBox.Items.Clear();
		foreach (var item in selectableItems)
			comboBox.Items.Add(getItem(item));
		// The extra item sits after all selectable items, at index selectableItems.Length, which
		// the selection handler checks for.
		if (extraItem != null)
			comboBox.Items.Add(extraItem.ComboBoxItem);
		comboBox.SelectedIndex = selectableItems.ToList().IndexOf(property.Value);

		return new CompositeDisposable(
			comboBox.SelectionChangedAsObservable()
				.Where(_ => !applyLock.Lock)
				.SubscribeWithCatch(_ =>
				{
					// Choosing the extra item writes the property's own value back instead of an
					// item, then signals the extra item's subject.
					if (comboBox.SelectedIndex == selectableItems.Length && extraItem != null)
					{
						property.SetValue(property.Value);
						extraItem.ExtraItemSelected.OnNext(Unit.Default);
					} else
						property.SetValue(selectableItems[comboBox.SelectedIndex]);
				}),
			property.ValueChangedAsObservable().SubscribeWithCatch(v =>
			{
				using var _ = applyLock.CreateLockScope();
				comboBox.SelectedIndex = selectableItems.ToList().IndexOf(v);
			}));
	}

	public static ICheckable ToCheckable(this MenuItem menuItem) => new CheckableMenuItem(menuItem);
	public static ICheckable ToCheckable(this System.Windows.Controls.Primitives.ToggleButton checkBox) => new CheckableCheckBox(checkBox);

	public static IDisposable BindCheckable(this ICheckable checkable, IReactiveProperty<bool> property) =>
		checkable.BindCheckable(property, b => b, b => b);

	private static IDisposable BindCheckable<T>(
		this ICheckable checkable,
		IReactiveProperty<T> boolProperty,
		Func<T, bool> toBool,
		Func<bool, T> fromBool)
	{
		var applyLock = new LockScope();
		return new CompositeDisposable(
			checkable.CheckChangedAsObservable()
				.Where(_ => !applyLock.Lock)
				.SubscribeWithCatch(_ => boolProperty.SetValue(fromBool(checkable.GetChecked()))),
			boolProperty.ValueChangedAsObservable()
				.SubscribeWithCatch(v =>
				{
					using var _ = applyLock.CreateLockScope();
					checkable.SetChecked(toBool(v));
				}));
	}

	/// <summary>
	/// While forceUnChecked is true the control is disabled and shown unchecked, user toggles are
	/// ignored, and the property keeps its value. Once the flag turns false, the control shows the
	/// property again.
	/// </summary>
	public static IDisposable BindCheckableForceUnChecked(this ICheckable checkable, IReactiveProperty<bool> property, IReadonlyReactiveProperty<bool> forceUnChecked)
	{
		var applyLock = new LockScope();
		return new CompositeDisposable(
			checkable.CheckChangedAsObservable()
				.Where(_ => !applyLock.Lock)
				.SubscribeWithCatch(_ =>
				{
					if (forceUnChecked.Value) return;
					property.SetValue(checkable.GetChecked());
				}),
			forceUnChecked.ValueChangedAsObservable().ToUnit().Merge(property.ValueChangedAsObservable().ToUnit())
				.SubscribeWithCatch(_ =>
				{
					// A change in either source re-derives both the enabled and the checked state
					// from the current values.
					using var scope = applyLock.CreateLockScope();
					checkable.SetEnable(!forceUnChecked.Value);
					checkable.SetChecked(!forceUnChecked.Value && property.Value);
				}));
	}

	public static IObservable<System.Reactive.EventPattern<System.Windows.RoutedEventArgs>> CheckChangedAsObservable(this CheckBox checkBox)
		=> checkBox.CheckedAsObservable().Merge(checkBox.UncheckedAsObservable());

	/// <summary>
	/// A null (indeterminate) state counts as unchecked, and so does false.
	/// </summary>
	public static bool GetChecked(this CheckBox checkBox) =>
		checkBox.IsChecked switch
		{
			true => true,
			_ => false
		};
	
	public static bool GetChecked(this System.Windows.Controls.Primitives.ToggleButton checkBox) =>
		checkBox.IsChecked switch
		{
			true => true,
			_ => false
		};

	public static IObservable<System.Reactive.EventPattern<System.Windows.RoutedEventArgs>> CheckOrUnCheckObservable(this MenuItem menuItem)
		=> menuItem.CheckedAsObservable().Merge(menuItem.UncheckedAsObservable());
}
