using System;

namespace ControlExtensions;

public interface IListableItemsFactory<TItem,TBind>
    where TBind:IDisposable
    {
        ListableItems<TItem, IListableItem<TItem, TBind>, TBind> CreateItems(
            TItem[] allItems, 
            CheckWith<TItem>[] defaultFilteredItems,
            Func<TItem,string> getName);
    }
