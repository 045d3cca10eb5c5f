using System.Reactive.Linq;
using System.Windows.Navigation;

namespace System.Windows.Documents.Reactive;

/// <summary>
/// Each method returns a cold observable: the handler is attached when a subscriber arrives and
/// detached when that subscription is disposed.
/// </summary>
public static class HyperlinkEventExtensions
{
    public static IObservable<System.Reactive.EventPattern<RequestNavigateEventArgs>> RequestNavigateAsObservable(this Hyperlink source) => Observable.FromEventPattern<RequestNavigateEventHandler, RequestNavigateEventArgs>(h => source.RequestNavigate += h, h => source.RequestNavigate -= h);
}
