using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;

namespace ControlExtensions;

/// <summary>
/// UnExpectedErrorWindow.xaml の相互作用ロジック
/// </summary>

public partial class UnExpectedErrorWindow : Window
{
    public UnExpectedErrorWindow()
    {
        InitializeComponent();
        this.SetAutomationId();
    }

    public IDisposable Bind(string errorText)
    {
        TextBoxError.Text = errorText;
        return
            new CompositeDisposable(
                ButtonClose.ClickAsObservable().SubscribeWithCatch(_=>Close()),
                ButtonShutDown.ClickAsObservable().SubscribeWithCatch(_=>Application.Current.Shutdown()));
    }
}
