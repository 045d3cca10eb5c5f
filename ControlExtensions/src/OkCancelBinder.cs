/*
 * Wires the OK and Cancel buttons to a close request and, when disposed, rolls back every given
 * property unless OK was clicked. The OK flag is set before the close request is sent. Dispose the
 * binding only after the dialog closes; otherwise the rollback check runs before OK can be
 * recorded.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Controls;
using System.Windows.Reactive;

namespace ControlExtensions;

public static class OkCancelBinder
{
    public static IDisposable BindOkCancel(Button buttonOk, Button buttonCancel, IObserver<Unit> closeRequestObserver,
        ICancellableProperty[] cancellableProperties)
    {
        var isOk = false;

        return new CompositeDisposable(
            buttonCancel.ClickAsObservable().SubscribeWithCatch(_ => { closeRequestObserver.OnNext(Unit.Default); }),
            buttonOk.ClickAsObservable().SubscribeWithCatch(_ =>
            {
                isOk = true;
                closeRequestObserver.OnNext(Unit.Default);
            }),
            Disposable.Create(() =>
            {
                if (!isOk)
                    foreach (var i in cancellableProperties)
                        i.BackToPrevious();
            }));
    }
}
