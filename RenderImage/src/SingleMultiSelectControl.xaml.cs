/*
 * User control that picks a setting either as one item from a combo box or as several items
 * through a popup. Bind connects a SingleMultiSelectProperty: the selector setting decides which
 * of the combo box and the multi button are visible. The combo box writes the single selection.
 * Both the multi button and an extra combo box entry open the popup, whose inner control edits the
 * selector. Every subscription goes into one returned disposable.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Controls.Reactive;
using ControlExtensions;
using ImageDebuggerResource.Properties;
using ReactiveUtility;

namespace RenderImage;

/// <summary>
/// SingleMultiSelectControl.xaml の相互作用ロジック
/// </summary>
public partial class SingleMultiSelectControl : UserControl
{
    public SingleMultiSelectControl()
    {
        InitializeComponent();
    }

    public IDisposable Bind<TItem, TSetting, TSingle, TMulti>(SingleMultiSelectProperty<TItem, TSetting, TSingle, TMulti> property)
        where TItem : class where TSingle : ISingleSelect<TItem>, TSetting where TMulti : IMultiSelect<TItem>, TSetting
    {
        // Signalled by the extra multi-select combo box entry; its subscriber below opens the
        // popup, and the subject is disposed last.
        Subject<Unit> singleToMultiSubject = new Subject<Unit>();
        ReactiveProperty<TSetting> selectorProperty = property.Selector;
        ReactiveProperty<TItem> singleProperty = property.SingleSelector;

        ISingleMultiItemFactory<TItem, TSetting, TSingle, TMulti> itemFactory = property.ItemFactory;

        // A control is shown only when the item factory returns a non-null single item or multi
        // dictionary for the setting. While the popup is open, the multi button ignores hits, so
        // it cannot reopen the popup. The popup's close-request subject goes to the inner control,
        // which writes to the selector.
        return new CompositeDisposable(
            selectorProperty
                .ValueChangedAsObservable()
                .SubscribeWithCatch(setting =>
                {
                    ComboBoxSingle.Visibility = (itemFactory.GetSingleItem(setting) != null).ToVisibleOrHidden();
                    ButtonMulti.Visibility = (itemFactory.GetMultiItemDictionary(setting) != null).ToVisibleOrHidden();
                }),
            BindComboBox(singleProperty, itemFactory, singleToMultiSubject),
            singleToMultiSubject.SubscribeWithCatch(_ => { PopUpMulti.IsOpen = true; }),
            ButtonMulti.ClickAsObservable().SubscribeWithCatch(_ => { PopUpMulti.IsOpen = true; }),
            PopUpMulti.OpenedAsObservable()
                .ToUnit()
                .Merge(PopUpMulti.ClosedAsObservable().ToUnit())
                .SubscribeWithCatch(_ => { ButtonMulti.IsHitTestVisible = !PopUpMulti.IsOpen; }),
            PopUpMulti.BindPopUpOpenClose(
                new PopUpKeyBindControls(MultiSelectControl, MultiSelectControl.ButtonOk, MultiSelectControl.ButtonCancel, MultiSelectControl.ButtonOk),
                popUpClosedRequestSubject =>
                    MultiSelectControl.Bind(popUpClosedRequestSubject, selectorProperty, itemFactory)),
            singleToMultiSubject);
    }

    /// <summary>
    /// Fills the combo box with the factory's candidates plus an extra multi-select entry, and
    /// binds the selection to singleProperty with the first candidate passed as the default.
    /// </summary>
    private IDisposable BindComboBox<TItem, TSetting, TSingle, TMulti>(
        ReactiveProperty<TItem> singleProperty,
        ISingleMultiItemFactory<TItem, TSetting, TSingle, TMulti> itemFactory, Subject<Unit> singleToMultiSubject)
        where TItem : class where TSingle : ISingleSelect<TItem>, TSetting where TMulti : IMultiSelect<TItem>, TSetting
    {
        // Item bindings are created inside the item callback, so they are collected here and
        // disposed with the returned value.
        CompositeDisposable cd = new CompositeDisposable();

        TextItemControl multiSelectControl = new TextItemControl { Text = ImageDebuggerResource.Properties.Resources.Text_ImageSideBarMultiSelect };

        if (itemFactory.MultiSelectComboBoxHeight.HasValue)
        {
            multiSelectControl.Height = itemFactory.MultiSelectComboBoxHeight.Value;
        }

        var items = itemFactory.GetAllCandidates();

        // With no candidates the combo box is emptied and nothing is bound, since there is no
        // first item and no multi entry.
        if (!items.Any())
        {
            ComboBoxSingle.Items.Clear();
            return Disposable.Empty;
        }

        return new CompositeDisposable(
            ComboBoxSingle.BindComboBox(singleProperty, items, items.First(),
                t =>
                {
                    ComboBoxItem comboBoxItem = new ComboBoxItem();
                    // Each item control binds onto its new ComboBoxItem; keeping the disposable in
                    // cd ties it to the whole binding.
                    IDisposable disposable = itemFactory.GetItemControl(t).BindComboBoxItem(comboBoxItem);
                    cd.Add(disposable);

                    return comboBoxItem;
                },
                new ComboBoxExtraItem<ComboBoxItem>(new ComboBoxItem {Content = multiSelectControl}, singleToMultiSubject)),
            Disposable.Create(cd.Dispose));
    }
}
