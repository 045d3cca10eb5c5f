/*
 * Immutable pairing of an item with a checked flag, which supplies the initial check states of
 * listed items.
 */
namespace ControlExtensions;

public class CheckWith<TItem>
{
    private readonly TItem _item;
    private readonly bool _check;

    public CheckWith(TItem item, bool check)
    {
        _item = item;
        _check = check;
    }

    public TItem Item => _item;

    public bool Check => _check;
}
