/*
 * Binds a text box and two buttons to a numeric reactive property. When the property changes, its
 * value is formatted into the text. Pressing Enter or leaving the box parses the text, and each
 * button steps the value by a fixed increment. Both paths round through the value style and clamp
 * to the range before writing, so these paths only ever write values inside that range.
 */
using System.Globalization;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Input;
using System.Windows.Reactive;
using ReactiveUtility;

namespace ControlExtensions;

/// <summary>
/// NumericPlusMinusControl.xaml の相互作用ロジック
/// </summary>
public partial class NumericPlusMinusControl
{
    public NumericPlusMinusControl()
    {
        InitializeComponent();
    }

    public IDisposable Bind(IReactiveProperty<double> value, INumericalValueStyle valueStyle, double increment,
        Range<double> range)
    {
        return new CompositeDisposable(
            value.ValueChangedAsObservable().SubscribeWithCatch(v => TextBoxValue.Text = valueStyle.ValueToString(v)),
            Observable.Merge(
                    TextBoxValue.KeyDownAsObservable().Where(b => b.EventArgs.Key == Key.Enter).Select(b => b.EventArgs),
                    TextBoxValue.LostFocusAsObservable().Select(_ => (KeyEventArgs?)null)
                )
                .SubscribeWithCatch(mayBeKeyEventArgs =>
                {
                    var s = TextBoxValue.Text;
                    // When the text cannot be parsed, the current value is written back through
                    // SetValue instead of keeping the input.
                    if (!double.TryParse(s, NumberFormatInfo.CurrentInfo, out var input))
                    {
                        value.SetValue(value.Value);
                        return;
                    }

                    var newValue = GetNewValue(valueStyle, input, range);
                    // This counts as a change when the value moved or when the typed text differs
                    // from its formatted form, and only then is an Enter key marked handled.
                    var isChanged = (!newValue.Equals(value.Value)) || !(s.Equals(valueStyle.ValueToString(newValue)));
                    value.SetValue(newValue);
                    if (isChanged && mayBeKeyEventArgs is not null) mayBeKeyEventArgs.Handled = true;
                }),
            Observable.Merge(
                    ButtonDecrement.ClickAsObservable().Select(_ => -1),
                    ButtonIncrement.ClickAsObservable().Select(_ => +1)
                )
                .SubscribeWithCatch(sign =>
                {
                    var addValue = sign * increment;
                    // For example, with an increment of 0.5 and a range of 0 to 10, a value of 9.8
                    // steps to 10.3 and is clamped to 10.
                    value.SetValue(GetNewValue(valueStyle, value.Value + addValue, range));
                })
        );
    }

    /// <summary>
    /// Rounds first, then clamps: with one decimal place and a range of 0 to 10, an input of 12.34
    /// becomes 12.3 and then 10.
    /// </summary>
    private static double GetNewValue(INumericalValueStyle valueStyle, double result, Range<double> range)
    {
        var newValue = valueStyle.Round(result);
        return Math.Max(range.Min, Math.Min(range.Max, newValue));
    }
}
