using System;
using System.Reactive.Subjects;

namespace ControlExtensions;

public class SynchronizeCommand<TProperty>: IDisposable
{
    private readonly Subject<TProperty> _changeRequestSubject;
    private readonly IDisposable _bind;

    public SynchronizeCommand(Action<TProperty> setAction)
    {
        _changeRequestSubject = new Subject<TProperty>();
        _bind = _changeRequestSubject.Subscribe(setAction);

    }

    public IObservable<TProperty> ChangeRequestObservable() => _changeRequestSubject;

    public void ChangeRequest(TProperty setting) => _changeRequestSubject.OnNext(setting);

    public void Dispose()
    {
        _bind.Dispose();
        _changeRequestSubject.Dispose();
    }
}
