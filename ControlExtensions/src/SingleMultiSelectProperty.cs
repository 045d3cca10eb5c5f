using System;
using System.Linq;
using System.Reactive.Linq;
using ReactiveUtility;
using System.Reactive.Disposables;

namespace ControlExtensions;

/// <summary>
/// Keeps a setting and a single-item selector in step; the setting may also be a multi-select one.
/// </summary>
public class SingleMultiSelectProperty<TItem, TSetting, TSingle, TMulti>: IDisposable
    where TItem : class
    where TSingle : ISingleSelect<TItem>, TSetting
    where TMulti: IMultiSelect<TItem>, TSetting
{
    private readonly ISingleMultiItemFactory<TItem, TSetting, TSingle, TMulti> _itemFactory;
    private readonly ReactiveProperty<TSetting> _selector;
    private readonly ReactiveProperty<TItem> _singleSelector;
    private readonly IDisposable _bind;

    public SingleMultiSelectProperty(TSetting setting, ISingleMultiItemFactory<TItem, TSetting, TSingle, TMulti> itemFactory)
    {
        _itemFactory = itemFactory;
        _selector = new ReactiveProperty<TSetting>(setting);
        // Falls back to the first candidate when the setting has no single item; First throws if
        // there are no candidates.
        var firstItem =
            itemFactory.GetSingleItem(setting) ??
            itemFactory.GetAllCandidates().First();

        _singleSelector = new ReactiveProperty<TItem>(firstItem);
            
        var lockScope = new LockScope();
        // The lock stops the sync from the setting writing back into it, and the second filter
        // ignores single-selector changes while the setting is multi-select.
        _bind =
            new CompositeDisposable(
                _singleSelector.ValueChangedAsObservable()
                    .Where(_ => !lockScope.Lock)
                    .Where(_ => _itemFactory.GetSingleItem(_selector.Value) != null)
                    .SubscribeWithCatch(s => _selector.SetValue(itemFactory.CreateSingle(s))),
                _selector.ValueChangedAsObservable()
                    .SubscribeWithCatch(v =>
                    {
                        var item = itemFactory.GetSingleItem(v);
                        // A multi-select setting leaves the single selector at its last item.
                        if (item == null) return;

                        using var _ = lockScope.CreateLockScope();
                        _singleSelector.SetValue(item);
                    })
            );
    }

    public ReactiveProperty<TSetting> Selector=>_selector;

    public ReactiveProperty<TItem> SingleSelector => _singleSelector;

    public ISingleMultiItemFactory<TItem, TSetting, TSingle, TMulti> ItemFactory => _itemFactory;

    public void Dispose()
    {
        // The bindings go first so disposing the properties cannot trigger the sync handlers.
        _bind.Dispose();
        _selector.Dispose();
        _singleSelector.Dispose();
    }
}
