using ReactiveUtility;
using System;
using System.Globalization;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Input;
using System.Windows.Reactive;

namespace ControlExtensions;

public static class SliderAndTextBoxBinder
{
    public static double? GetDoubleIfPossible(string s)=>
        double.TryParse(s, CultureInfo.CurrentCulture, out var d) ? d : null;


    public static IDisposable Bind(Slider slider, TextBox textBox, 
        Func<double,string> toText,
        Func<string,double?> fromText)
    {
        textBox.Text = toText(slider.Value);
        return
            new CompositeDisposable(
                slider.ValueChangedAsObservable().SubscribeWithCatch(_ => textBox.Text = toText(slider.Value)),
                textBox.KeyDownAsObservable().Where(b => b.EventArgs.Key == Key.Return).SubscribeWithCatch(b =>
                {
                    var value = fromText(textBox.Text);
                    if (value != null)
                        slider.Value = Math.Min(slider.Maximum, Math.Max(slider.Minimum, value.Value));
                    else
                        textBox.Text = toText(slider.Value);

                    b.EventArgs.Handled = true;
                    textBox.SelectAll();
                }),
                textBox.LostFocusAsObservable().SubscribeWithCatch(_ => textBox.Text = toText(slider.Value))
            );
    }

}
