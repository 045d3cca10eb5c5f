using ReactiveUtility;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;

namespace ControlExtensions;

/// <summary>
/// SliderAndButtonControl.xaml の相互作用ロジック
/// </summary>
[SuppressMessage("ReSharper", "LocalizableElement")]
public partial class SliderAndButtonControl : UserControl
{

    public SliderAndButtonControl()
    {
        InitializeComponent();
    }


    public double Value
    {
        get => SliderMain.Value;
        set => SliderMain.Value = value;
    }

    public double Maximum
    {
        get => SliderMain.Maximum;
        set => SliderMain.Maximum = value;
    }

    public double Minimum
    {
        get => SliderMain.Minimum;
        set => SliderMain.Minimum = value;
    }

    public double TickFrequency
    {
        get => SliderMain.TickFrequency;
        set => SliderMain.TickFrequency = value;
    }

    public string Title
    {
        get => TextBlockTitle.Text;
        set => TextBlockTitle.Text = value;
    }

    public IObservable<System.Reactive.EventPattern<RoutedPropertyChangedEventArgs<double>>> ValueChangedAsObservable()
    {
        return SliderMain.ValueChangedAsObservable();
    }

    public IDisposable BindSliderAndButton()
    {
        return BindSliderAndButton(
            d => d.DoubleTo8DigitString(),
            SliderAndTextBoxBinder.GetDoubleIfPossible);
    }

    public IDisposable BindSliderAndButton(Func<double,string> toText, Func<string,double?> fromText)
    {
        return
            new CompositeDisposable(
                ButtonIncrement.ClickAsObservable().Select(_ => 1d)
                    .Merge(ButtonDecrement.ClickAsObservable().Select(_ => -1d)).SubscribeWithCatch(
                        sign => SliderMain.Value = Math.Max(SliderMain.Minimum,
                            Math.Min(SliderMain.Maximum, SliderMain.Value + sign * SliderMain.TickFrequency))),
                SliderAndTextBoxBinder.Bind(SliderMain,TextBoxValue,toText,fromText)
            );
    }
}
