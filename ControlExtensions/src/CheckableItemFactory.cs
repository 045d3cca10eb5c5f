/*
 * Builds one checkable list item per input item, each holding its checked state in a reactive
 * property seeded from the defaults. CreateControlAndBind produces an item's control and its
 * binding: property changes are pushed to the checkbox, and user toggles are written back to the
 * property. A lock scope marks the pushes that come from the property, so the checkbox events they
 * cause are not written back again.
 */
using System.Reactive.Disposables;
using System.Windows.Controls;
using System.Reactive.Linq;
using ReactiveUtility;

namespace ControlExtensions;

public class CheckableItemFactory<TItem> : IListableItemsFactory<TItem, IDisposable>
    where TItem : class
{
    public ListableItems<TItem, IListableItem<TItem, IDisposable>, IDisposable> CreateItems(TItem[] allItems, CheckWith<TItem>[] defaultFilteredItems, Func<TItem, string> getName)
    {
        // ToDictionary throws if two defaults name the same item; items absent from the defaults
        // start unchecked.
        var defaultSelectedItems = defaultFilteredItems.ToDictionary(v => v.Item, v => v);

        return new ListableItems<TItem, IListableItem<TItem, IDisposable>, IDisposable>(
            allItems.Select(item => new CheckableItem<TItem>(item, GetDefaultCheck(defaultSelectedItems, item), getName)).ToArray<IListableItem<TItem, IDisposable>>()
        );
    }

    private static bool GetDefaultCheck(Dictionary<TItem, CheckWith<TItem>> defaultSelectedItems, TItem item)
    {
        // Example: a default of (a, false) yields false, an item with no default yields false, and
        // only (a, true) yields true.
        return defaultSelectedItems.TryGetValue(item, out var result) && result.Check;
    }

    private class CheckableItem<TItemInner> : IListableItem<TItemInner, IDisposable>
    {
        private readonly TItemInner _item;
        private readonly Func<TItemInner, string> _getName;
        private readonly ReactiveProperty<bool> _isChecked;

        public CheckableItem(TItemInner item, bool isChecked, Func<TItemInner, string> getName)
        {
            _item = item;
            _getName = getName;
            _isChecked = new ReactiveProperty<bool>(isChecked);
        }

        public TItemInner Item => _item;

        /// <summary>
        /// Disposes only the state property; the control bindings belong to whoever took them from
        /// CreateControlAndBind.
        /// </summary>
        public void Dispose()
        {
            _isChecked.Dispose();
        }

        public (Control, IDisposable) CreateControlAndBind()
        {
            var checkBox = new CheckableItemControl()
            {
                Text = _getName.Invoke(_item)
            };

            // Set while the property updates the checkbox, so the Where filter below drops the
            // checkbox's own change events and no feedback loop forms.
            var checkBoxLockScope = new LockScope();

            return (checkBox, new CompositeDisposable
            (
                _isChecked.ValueChangedAsObservable().SubscribeWithCatch(v =>
                {
                    using (checkBoxLockScope.CreateLockScope())
                    {
                        checkBox.IsChecked = v;
                    }
                }),
                checkBox
                .CheckChangedAsObservable()
                .Where(_ => !checkBoxLockScope.Lock)
                .SubscribeWithCatch(_ =>
                {
                    _isChecked.SetValue(checkBox.IsChecked);
                })
            ));
        }

        public bool GetChecked() => _isChecked.Value;

        public void SetChecked(bool value) => _isChecked.SetValue(value);

        public IObservable<bool> CheckChangedAsObservable() => _isChecked.ValueChangedAsObservable();
    }
}
