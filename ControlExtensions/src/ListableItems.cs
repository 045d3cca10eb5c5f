/*
 * Holds a fixed array of checkable listable items and reports bulk check changes through one
 * subject.
 */
using System.Reactive;
using System.Reactive.Subjects;

namespace ControlExtensions;

public class ListableItems<T, TListable, TBind> : IDisposable
	where TListable : IListableItem<T, TBind>
	where TBind : IDisposable
{
	private readonly TListable[] _items;
	
	private readonly Subject<Unit> _checksChangedAsObservable = new Subject<Unit>();

	public ListableItems(TListable[] items)
	{
		_items = items;
	}
	
	public TListable[] Items => _items;
	
	public void SetCheckedAll(Func<TListable, bool> getCheckedValue)
	{
		foreach (var v in _items)
			v.SetChecked(getCheckedValue(v));
		// One notification is raised after all items are set, not one per item, so listeners see
		// the finished batch.
		_checksChangedAsObservable.OnNext(Unit.Default);
	}
	
	public void SetSelectedCheck(TListable[] items, bool value)
	{
		// The given items need not belong to this list; they are set all the same and the
		// notification still fires.
		foreach (var v in items)
			v.SetChecked(value);
		_checksChangedAsObservable.OnNext(Unit.Default);
	}

	public IObservable<Unit> ChecksChangedAsObservable() => _checksChangedAsObservable;
	
	public void Dispose()
	{
		foreach (var v in _items)
			v.Dispose();
		_checksChangedAsObservable.Dispose();
	}
}
