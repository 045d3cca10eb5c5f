/*
 * Lets the user build an ordered list of image summary keys and write it back to the given
 * property only when OK is pressed. A fixed catalogue fills ListBoxSelectableItems, and a local
 * ReactiveProperty holds the keys being edited. That property is mapped through
 * ToReadonlyReactivePropertyForDisposable into reorderable controls in ListBoxCheckableItems. The
 * Add, Delete, OK and enable-state handlers all read the current keys back from those controls'
 * binds through GetEditingValue, so a percentile changed in its control is picked up. Bind is
 * called after construction, and the disposable it returns owns all subscriptions and both
 * properties.
 */
using System;
using System.Collections.Generic;
using ControlExtensions;
using ImageInterface;
using ReactiveUtility;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Reactive;

namespace RenderImage;

public partial class ImageSummaryEditWindow : Window
{
    public ImageSummaryEditWindow()
    {
        InitializeComponent();
        this.SetAutomationId();
    }

    public IDisposable Bind(ImageSummaryKeysProperty imageSummaryKeysProperty)
    {
        // Row positions in ListBoxSelectableItems are used directly as indices into this array (in
        // the enable check and Add), so the list box must be filled from this array in the same
        // order. The percentile entry starts at 10.
        var allSelectableKeys = new IImageSummaryKey[]
        {
            new ImageSummaryKeyMin(),
            new ImageSummaryKeyMax(),
            new ImageSummaryKeyMean(),
            new ImageSummaryKeyStdDev(),
            new ImageSummaryKeyMod(),
            new ImageSummaryKeyPercentile(10),
            new ImageSummaryKeyNonZeroPixel(),
        };

        // Clearing first means a repeated Bind call does not add the catalogue a second time.
        ListBoxSelectableItems.Items.Clear();
        foreach (var key in allSelectableKeys)
        {
            var items = ListBoxSelectableItems.Items;
            var item1 = new ListBoxItem();
            var content = new TextItemControl() { Text = GetSelectableItemName(key) };
            item1.Content = content;
            items.Add(item1);
        }
        // Selecting row 0 makes SelectedIndex a valid index into allSelectableKeys before any
        // handler runs; an index of -1 would make that lookup throw.
        ListBoxSelectableItems.SelectedIndex = 0;
        
        // Starts from a snapshot of the selected keys, so edits stay local and Cancel leaves
        // imageSummaryKeysProperty unchanged.
        var editProperty =
            new ReactiveProperty<IImageSummaryKey[]>(imageSummaryKeysProperty.SelectedKeys.Value);
        var editingProperty = editProperty.ToReadonlyReactivePropertyForDisposable(keys =>
        {
            // Each key is wrapped in an ImageSummaryKeyItem, which decides whether its row gets an
            // editable percentile control or read-only text.
            var listableItems = new ListableItems<IImageSummaryKey, ImageSummaryKeyItem, ImageSummaryKeyBind>(
                keys
                    .Select(k => new ImageSummaryKeyItem(k))
                    .ToArray());
            var creator =
                ControlAndBindFactory
                    .CreateControlAndBind(listableItems);
            var property = new ReactiveProperty<ControlAndBind<Control, PropertyAndBind<ImageSummaryKeyItem, ImageSummaryKeyBind>>[]>(creator.ControlAndBinds);
            var binder = new ListBoxItemBinder<IImageSummaryKey, ImageSummaryKeyItem, ImageSummaryKeyBind>(
                ListBoxCheckableItems,
                creator.ListableItems,
                property);
            // Returns the control/bind array together with one disposable that owns the binder
            // subscriptions, the creator, the array property and listableItems, so they are
            // released together.
            return new PropertyAndBind<ReactiveProperty<ControlAndBind<Control, PropertyAndBind<ImageSummaryKeyItem, ImageSummaryKeyBind>>[]>, IDisposable>(
                property,
                new CompositeDisposable(
                    binder.BindListBox((_, _) => { }),
                    binder.BindDragDropReOrder(),
                    ListBoxCheckableItems.SelectionChangedAsObservable().ToUnit()
                        .Merge(ListBoxCheckableItems.LoadedAsObservable().ToUnit())
                        .SubscribeWithCatch(
                            _ =>
                            {
                                // Delete is enabled only while at least one row is selected;
                                // listening to Loaded as well sets the initial state before any
                                // selection change.
                                ButtonDelete.IsEnabled = ListBoxCheckableItems.SelectedItems.Cast<ListBoxItem>().Any();
                            }),
                    creator,
                    property,
                    listableItems
                ));
        });
        return new CompositeDisposable(
            editProperty.ValueChangedAsObservable().ToUnit()
                .Merge(ListBoxSelectableItems.SelectionChangedAsObservable().ToUnit())
                .SubscribeWithCatch(
                    _ =>
                    {
                        var selectedKey = allSelectableKeys[ListBoxSelectableItems.SelectedIndex];
                        var keys = GetEditingValue(editingProperty);
                        // Add is disabled when the chosen key is already in the edit list, unless
                        // it takes a parameter. For example, with Min listed and Min selected, Add
                        // is off; with Percentile selected, it stays on so several percentiles can
                        // be added.
                        ButtonAdd.IsEnabled = !keys.Contains(selectedKey) || selectedKey is IImageSummaryKeyWithParameter;
                    }),
            ButtonAdd
                .ClickAsObservable()
                .SubscribeWithCatch(
                    _ =>
                    {
                        // Existing keys are read from the binds rather than from editProperty, so
                        // values typed into percentile controls survive the rebuild that SetValue
                        // triggers.
                        var keys = GetEditingValue(editingProperty)
                            .Concat(new IImageSummaryKey[] { allSelectableKeys[ListBoxSelectableItems.SelectedIndex] })
                            .ToArray();
                        editProperty.SetValue(keys);
                    }),
            ButtonDelete
                .ClickAsObservable()
                .SubscribeWithCatch(
                    a =>
                    {
                        // Collects the positions of the selected rows; the dictionary serves only
                        // as a lookup set. These positions are matched against positions in the
                        // array returned by GetEditingValue.
                        var deleteIndexList =
                            ListBoxCheckableItems.Items.Cast<ListBoxItem>().Select((l, i) => new KeyValuePair<int, ListBoxItem>(i, l))
                                .Where(p => p.Value.IsSelected)
                                .Select(p => p.Key)
                                .ToDictionary(i => i, i => i);
                        var keys = GetEditingValue(editingProperty)
                            .Where((_, i) => !deleteIndexList.ContainsKey(i))
                            .ToArray();
                        editProperty.SetValue(keys);
                    }),
            ButtonOk
                .ClickAsObservable()
                .SubscribeWithCatch(
                    _ =>
                    {
                        // Distinct drops keys that compare equal, such as two percentile rows at
                        // the same value if the key type treats them as equal, before the result
                        // is written back.
                        var keys = GetEditingValue(editingProperty)
                            .Distinct()
                            .ToArray();
                        imageSummaryKeysProperty.SelectedKeys.SetValue(keys);
                        this.Close();
                    }),
            ButtonCancel
                .ClickAsObservable()
                .SubscribeWithCatch(
                    _ => { this.Close(); }),
            editingProperty,
            editProperty
        );
    }

    /// <summary>
    /// Catalogue rows for parameterised keys show the name without a parameter, because the value
    /// is chosen later in the row's own control.
    /// </summary>
    private static string GetSelectableItemName(IImageSummaryKey key)
    {
        if (key is IImageSummaryKeyWithParameter withParameter)
        {
            return withParameter.NameWithoutParameter;
        }

        return key.Name;
    }

    /// <summary>
    /// Unwraps the current edit pair, then its control/bind array, then each row's inner
    /// ImageSummaryKeyBind. GetKey is called on each bind, so a percentile row returns the value
    /// currently in its control.
    /// </summary>
    private static IImageSummaryKey[] GetEditingValue(
        IReadonlyReactiveProperty<PropertyAndBind<ReactiveProperty<ControlAndBind<Control, PropertyAndBind<ImageSummaryKeyItem, ImageSummaryKeyBind>>[]>, IDisposable>> editingProperty)
    {
        return editingProperty.Value.Property.Value.Select(v => v.Bind.Bind.GetKey()).ToArray();
    }

    /// <summary>
    /// Every row reports itself as checked and never raises check changes, so every listed key
    /// counts as included. Dispose does nothing because the row's resources belong to its
    /// ImageSummaryKeyBind.
    /// </summary>
    class ImageSummaryKeyItem : IListableItem<IImageSummaryKey, ImageSummaryKeyBind>
    {
        private readonly IImageSummaryKey _key;

        public ImageSummaryKeyItem(IImageSummaryKey key)
        {
            _key = key;
        }

        public void SetChecked(bool value)
        {
        }

        public bool GetChecked()
        {
            return true;
        }

        public IObservable<bool> CheckChangedAsObservable()
        {
            return System.Reactive.Linq.Observable.Empty<bool>();
        }

        public IImageSummaryKey Item => _key;

        /// <summary>
        /// Rows are 24 units high. A percentile row binds its control to a double property, and
        /// GetKey rounds that value with Math.Round's default to-even rule, so 37.6 becomes 38 and
        /// 12.5 becomes 12. Any other key gets read-only text and a fixed key with nothing to
        /// dispose.
        /// </summary>
        public (Control, ImageSummaryKeyBind) CreateControlAndBind()
        {
            var height = 24;
            if (_key is ImageSummaryKeyPercentile percentile)
            {
                var p = new ReactiveProperty<double>(percentile.Percent);
                var control = new ImagePercentileControl()
                    { Height = height, HorizontalAlignment = HorizontalAlignment.Left };
                return (control, new ImageSummaryKeyBind(() => new ImageSummaryKeyPercentile((int)Math.Round(p.Value)), new CompositeDisposable(control.Bind(p), p)));
            }

            return (new ImageKeyReadonlyControl() { Height = height, Text = _key.Name, HorizontalAlignment = HorizontalAlignment.Left }, new ImageSummaryKeyBind(() => _key, System.Reactive.Disposables.Disposable.Empty));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Pairs a row's key factory with the disposable released along with that row; for a percentile
    /// row, that is the control binding and its property.
    /// </summary>
    class ImageSummaryKeyBind : IDisposable
    {
        private readonly Func<IImageSummaryKey> _getKey;
        private readonly IDisposable _disposable;

        public ImageSummaryKeyBind(Func<IImageSummaryKey> getKey, IDisposable disposable)
        {
            _getKey = getKey;
            _disposable = disposable;
        }

        public IImageSummaryKey GetKey() => _getKey();

        public void Dispose()
        {
            _disposable.Dispose();
        }
    }
}
