/*
 * Builds item lists whose default is the first or the last item; an empty list makes First or Last
 * throw.
 */
namespace ControlExtensions;

public static class SelectableItemGetterFactory
{
    public static SelectableItemsGetter<TItem> CreateForFirstDefault<TItem>(params TItem[] selectableItems)
    {
        return new SelectableItemsGetter<TItem>(selectableItems, selectableItems.First());
    }

    public static SelectableItemsGetter<TItem> CreateForLastDefault<TItem>(params TItem[] selectableItems)
    {
        return new SelectableItemsGetter<TItem>(selectableItems, selectableItems.Last());
    }
}
