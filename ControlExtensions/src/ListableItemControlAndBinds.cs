/*
 * Owns controls with their bindings and the listable items they show, and disposes both. Every
 * control pair goes first, then the item list, which in turn disposes its items and its
 * notification subject.
 */
namespace ControlExtensions;

public class ListableItemControlAndBinds<TItem, T, TBind> : IDisposable 
	where TItem : IListableItem<T, TBind>
	where TBind : IDisposable
{
	private readonly ControlAndBind<System.Windows.Controls.Control, PropertyAndBind<TItem, TBind>>[] _controlAndBinds;
	private readonly ListableItems<T, TItem, TBind> _listableItems;

	public ListableItemControlAndBinds(
		ControlAndBind<System.Windows.Controls.Control, PropertyAndBind<TItem, TBind>>[] controlAndBinds,
		ListableItems<T, TItem, TBind> listableItems)
	{
		_controlAndBinds = controlAndBinds;
		_listableItems = listableItems;
	}

	public ControlAndBind<System.Windows.Controls.Control, PropertyAndBind<TItem, TBind>>[] ControlAndBinds => _controlAndBinds;

	public ListableItems<T, TItem, TBind> ListableItems => _listableItems;
	
	public void Dispose()
	{
		foreach (var v in _controlAndBinds)
			v.Dispose();
		_listableItems.Dispose();
	}
}
