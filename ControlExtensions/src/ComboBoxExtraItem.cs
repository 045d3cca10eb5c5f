/*
 * Immutable pairing of a combo box item with an IObserver<Unit>, exposed as ExtraItemSelected;
 * both are fixed at construction.
 */
using System.Reactive;

namespace ControlExtensions;

public class ComboBoxExtraItem<TItem>
{
    private readonly TItem _comboBoxItem;
    private readonly IObserver<Unit> _extraItemSelected;

    public ComboBoxExtraItem(TItem comboBoxItem, IObserver<Unit> extraItemSelected)
    {
        _comboBoxItem = comboBoxItem;
        _extraItemSelected = extraItemSelected;
    }

    public TItem ComboBoxItem => _comboBoxItem;

    public IObserver<Unit> ExtraItemSelected => _extraItemSelected;
}
