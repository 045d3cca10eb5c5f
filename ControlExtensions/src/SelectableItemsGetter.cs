/*
 * Holds a selectable item array and a default item; the array is stored as it was passed in.
 */
namespace ControlExtensions;

public class SelectableItemsGetter<T>
{
    public SelectableItemsGetter(T[] selectableItems, T defaultItemWhenNotContain)
    {
        SelectableItems = selectableItems;
        DefaultItemWhenNotContain = defaultItemWhenNotContain;
    }

    public T[] SelectableItems { get; }

    public T DefaultItemWhenNotContain { get; }
}
