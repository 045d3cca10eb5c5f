/*
 * Makes non-checkable rows: one TextItem per element of allItems, in that order. Each row is shown
 * as a TextItemControl holding the name from getName. defaultFilteredItems is never read, since
 * plain rows carry no check state.
 */
#pragma warning disable CS8618
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using ControlExtensions;

namespace FileFolderFilter;

public class TextItemFactory<TItem> : IListableItemsFactory<TItem, IDisposable>
{
    public ListableItems<TItem, IListableItem<TItem, IDisposable>, IDisposable> CreateItems(TItem[] allItems,
        CheckWith<TItem>[] defaultFilteredItems, Func<TItem, string> getName)
        => new(
            allItems.Select(t => (IListableItem<TItem, IDisposable>)new TextItem<TItem>(t, getName))
                .ToArray());

    private class TextItem<TItemInner> : IListableItem<TItemInner, IDisposable>
    {
        private readonly TItemInner _item;
        private readonly Func<TItemInner, string> _getName;

        public TextItem(TItemInner item, Func<TItemInner, string> getName)
        {
            _item = item;
            _getName = getName;
        }

        public TItemInner Item => _item;

        public void Dispose()
        {
        }

        public (Control, IDisposable) CreateControlAndBind() =>
            (new TextItemControl { Text = _getName(_item) }, Disposable.Empty);


        public void SetChecked(bool value)
        {
        }

        /// <summary>
        /// Always reports checked, ignores SetChecked and never raises a check change. As a result,
        /// OK in the filter panel marks every row that passes the filter as checked.
        /// </summary>
        public bool GetChecked() => true;
        public IObservable<bool> CheckChangedAsObservable() => Observable.Empty<bool>();
    }
}
