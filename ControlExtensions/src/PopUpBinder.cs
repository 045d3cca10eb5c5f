/*
 * Couples popups to the controls around them. The first method opens a popup from a toggle button
 * and keeps the button's checked and hit-test states in step with it. The second creates a fresh
 * inner binding each time the popup opens and disposes it on close. That binding is given a
 * subject, and any value pushed to the subject closes the popup.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Controls.Primitives;
using System.Windows.Reactive;
using ReactiveUtility;

namespace ControlExtensions;

public static class PopUpBinder
{
    public static IDisposable BindToggleButtonAndPopUp(this ToggleButton toggleButton, Popup popUp,
        IReadonlyReactiveProperty<bool>? toggleProperty = null)
    {
        var lockScope = new LockScope();
        return new CompositeDisposable(
            toggleButton.ClickAsObservable().SubscribeWithCatch(_ => { popUp.IsOpen = true; }),
            Observable.Merge(
                    popUp.OpenedAsObservable().ToUnit(),
                    popUp.ClosedAsObservable().ToUnit()
                )
                .SubscribeWithCatch(_ =>
                {
                    var isOpen = popUp.IsOpen;
                    using (lockScope.CreateLockScope())
                    {
                        if (toggleProperty == null) toggleButton.IsChecked = isOpen;
                        // While the popup is open the button ignores the mouse, so it cannot be
                        // clicked again until the popup closes.
                        toggleButton.IsHitTestVisible = !isOpen;
                    }
                }),
            toggleProperty == null
                ? Disposable.Empty
                : Observable.Merge(
                        toggleProperty.ValueChangedAsObservable().ToUnit(),
                        toggleButton.ClickAsObservable().ToUnit()
                    )
                    .SubscribeWithCatch(_ => toggleButton.IsChecked = toggleProperty.Value)
        );
    }

    public static IDisposable BindPopUpOpenClose(this Popup popUp,
        PopUpKeyBindControls popUpKeyBindControls,
        Func<Subject<Unit>, IDisposable> bind)
    {
        var popUpClosedRequestSubject = new Subject<Unit>();

        IDisposable? popUpInnerEvent = null;
        return new CompositeDisposable(
            popUp.OpenedAsObservable().SubscribeWithCatch(_ =>
            {
                // Disposing first means at most one inner binding is alive, even if Opened arrives
                // twice without a Closed between.
                popUpInnerEvent?.Dispose();
                popUpInnerEvent = bind(popUpClosedRequestSubject);
            }),
            popUp.ClosedAsObservable().SubscribeWithCatch(_ =>
            {
                popUpInnerEvent?.Dispose();
                popUpInnerEvent = null;
            }),
            popUpKeyBindControls.BindPopUpKeyEvent(popUp),
            popUpClosedRequestSubject.SubscribeWithCatch(_ => { popUp.IsOpen = false; }),
            popUpClosedRequestSubject,
            Disposable.Create(() => { popUpInnerEvent?.Dispose(); }));
    }
}
