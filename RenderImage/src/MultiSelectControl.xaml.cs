/*
 * Hosts a popup editor that turns a setting into a checklist of items. Bind converts the current
 * setting, single or multi, into a multi-select setting and shows one checkable row per candidate
 * in ListBoxItems. It rebuilds the setting each time a row is checked, unchecked or reordered.
 * Check-all and uncheck-all set every row, Cancel and OK ask the caller to close the popup, and
 * back-to-single keeps one item as a single-select setting. Disposing the returned object restores
 * the original setting unless OK or back-to-single was pressed, then releases the row bindings.
 */
using ControlExtensions;
using ReactiveUtility;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;

namespace RenderImage;

/// <summary>
/// MultiSelectControl.xaml の相互作用ロジック
/// </summary>
public partial class MultiSelectControl : UserControl
{
	/// <summary>
	/// MultiSelectControl.xaml コンストラクター
	/// </summary>
	public MultiSelectControl()
	{
		InitializeComponent();
	}

	/// <summary>
	/// ComboBoxなどで表示する<typeparamref name="TItem"/>、
	/// 対象の<typeparamref name="TSetting"/>、
	/// <typeparamref name="TSingle"/>と<typeparamref name="TMulti"/>の間を変換する<see cref="ISingleMultiItemFactory{TItem, TSetting, TSingle, TMulti}"/>でBindする
	/// </summary>
	/// <typeparam name="TItem">チェックしたいアイテムType</typeparam>
	/// <typeparam name="TSetting">対象のSetting</typeparam>
	/// <typeparam name="TSingle"><typeparamref name="TItem"/>を指定してポップアップ表示する対象のType</typeparam>
	/// <typeparam name="TMulti"><typeparamref name="TItem"/>をチェックしてポップアップ表示する対象のType</typeparam>
	/// <param name="popUpClosedRequestSubject">ポップアップを閉じる際のSubject</param>
	/// <param name="propertySelector">Settingを格納するプロパティ</param>
	/// <param name="settingFactory">SettingとcheckableControlAndBind.Bind.PropertyをConvertする<see cref="ISingleMultiItemFactory{TItem, TSetting, TSingle, TMulti}"/></param>
	public IDisposable Bind<TItem, TSetting, TSingle, TMulti>(
		IObserver<Unit> popUpClosedRequestSubject,
		ReactiveProperty<TSetting> propertySelector,
		ISingleMultiItemFactory<TItem, TSetting, TSingle, TMulti> settingFactory)
		where TItem : class
		where TSingle : ISingleSelect<TItem>, TSetting
		where TMulti : IMultiSelect<TItem>, TSetting
	{
		// Captured before any change so the disposal step can put it back when the edits are not
		// accepted.
		var previousValue = propertySelector.Value;
		// Set by OK and back-to-single, and read only when the returned disposable is disposed,
		// where it decides whether the edits stay.
		bool isOk = false;

		// The property is switched to the multi form right away, so the checklist always edits a
		// multi setting even if the caller held a single one.
		var newValue = GetDefaultMultiSetting(previousValue, settingFactory);// SettingとPropertyの変換①
		propertySelector.SetValue(newValue);
		// Each row's label is the name of the factory's item control for that item.
		var controlAndBinds = ControlAndBindFactory.CreateCheckableControlAndBinds(newValue.SettingsWithCheck, (TItem t) => settingFactory.GetItemControl(t).NameProperty.Value);
		var controlAndBindsProperty = new ReactiveProperty<ControlAndBind<Control, PropertyAndBind<IListableItem<TItem, IDisposable>, IDisposable>>[]>(controlAndBinds.ControlAndBinds);
		var listBoxBinder = new ListBoxItemBinder<TItem, IListableItem<TItem, IDisposable>, IDisposable>(ListBoxItems, controlAndBinds.ListableItems, controlAndBindsProperty);

		return new CompositeDisposable(
			listBoxBinder.BindListBox((_, _) => { }),

			listBoxBinder.BindDragDropReOrder(),

			Observable.Merge(
				controlAndBindsProperty.ValueChangedAsObservable().ToUnit(),
				controlAndBinds.ListableItems.ChecksChangedAsObservable())
				.SubscribeWithCatch(_ =>
				{
					// ControlごとにBindしたBindでPropertyの作成② それをSetting（TMultiSetting）にConvertして
					propertySelector.SetValue(settingFactory.CreateMulti(controlAndBindsProperty
						.Value
						.ToDictionary(p => p.Bind.Property.Item, p => p.Bind.Property.GetChecked())));// Property→SettingのConvert
				}),

			Observable.Merge(
				ButtonCheckAll.ClickAsObservable().Select(_ => true),
				ButtonUnCheckAll.ClickAsObservable().Select(_ => false))
				.SubscribeWithCatch((isCheck) =>
				{
					// Applies the button's value to every row: true for check-all, false for
					// uncheck-all.
					controlAndBinds.ListableItems.SetCheckedAll(_ => isCheck);
				}),

			ButtonCancel.ClickAsObservable().SubscribeWithCatch((_) =>
			{
				popUpClosedRequestSubject.OnNext(Unit.Default);
			}),
			ButtonOk.ClickAsObservable().SubscribeWithCatch((_) =>
			{
				// Marks the edits as accepted before closing, so the disposal step keeps them.
				isOk = true;
				popUpClosedRequestSubject.OnNext(Unit.Default);
			}),
			ButtonBackToSingle.ClickAsObservable().SubscribeWithCatch((_) =>
			{
				// Counts as accepted too. It picks the first checked row in current display order,
				// for example B from rows A, B, C with B and C checked. If nothing is checked it
				// falls back to the first listed item, and an empty list makes First throw.
				isOk = true;
				// ControlごとにBindしたBindでPropertyの作成③ TItemだけを取り出して、SingleにConvertして
				var mayBeSingle =
				   controlAndBindsProperty
				  .Value
				  .Where(p => p.Bind.Property.GetChecked())
				  .Select(p => p.Bind.Property.Item)
				  .FirstOrDefault()
				?? controlAndBinds.ListableItems.Items.First().Item;

				propertySelector.SetValue(settingFactory.CreateSingle(mayBeSingle));// Property→SettingのConvert
				popUpClosedRequestSubject.OnNext(Unit.Default);
			}),

			controlAndBinds,

			Disposable.Create(() =>
			{
				// Puts back the setting captured at the start when neither OK nor back-to-single
				// ran.
				if (isOk == false)
					propertySelector.SetValue(previousValue);

				// Each row's property and its bind are disposed here one by one, in addition to
				// controlAndBinds above.
				foreach (var item in controlAndBindsProperty.Value)
				{
					item.Bind.Property.Dispose();
					item.Bind.Dispose();
				}
			}),

			controlAndBindsProperty
		);
	}

	/// <summary>
	/// Builds the starting multi setting from the factory's full candidate list. A stored multi
	/// setting keeps its entries in their order, drops items no longer among the candidates and
	/// appends missing candidates unchecked: candidates A, B, C with stored B:true, D:true, A:false
	/// give B:true, A:false, C:false. A single setting checks only its item: single B gives
	/// A:false, B:true, C:false.
	/// </summary>
	private static TMulti GetDefaultMultiSetting<TItem, TSetting, TSingle, TMulti>(TSetting setting, ISingleMultiItemFactory<TItem, TSetting, TSingle, TMulti> settingFactory)
		where TItem : class
		where TSingle : ISingleSelect<TItem>, TSetting
		where TMulti : IMultiSelect<TItem>, TSetting
	{
		// Duplicate candidates make ToDictionary throw here.
		var allDictionary = settingFactory.GetAllCandidates().ToDictionary(v => v, v => v);

		var multiItemDictionary = settingFactory.GetMultiItemDictionary(setting);
		if (multiItemDictionary is not null)
		{
			var existDictionary = multiItemDictionary.ToDictionary(p => p.Key, p => p);

			return settingFactory.CreateMulti(existDictionary.Where(p => allDictionary.ContainsKey(p.Key)).Select(p => p.Value)
				.Concat(allDictionary.Where(p => existDictionary.ContainsKey(p.Key) == false).Select(p => new KeyValuePair<TItem, bool>(p.Key, false)))
				.ToDictionary(p => p.Key, p => p.Value));
		}

		var singleItem = settingFactory.GetSingleItem(setting);
		if (singleItem is not null)
		{
			return settingFactory.CreateMulti(allDictionary.ToDictionary(p => p.Key, p => p.Key.Equals(singleItem)));
		}

		// A setting that the factory reports neither as multi nor as single is rejected.
		throw new NotSupportedException();
	}
}
