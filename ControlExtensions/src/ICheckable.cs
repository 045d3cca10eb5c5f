using System;
using System.Reactive;

namespace ControlExtensions;

public interface ICheckable
{
    bool GetChecked();
    void SetChecked(bool v);
    void SetEnable(bool v);
    IObservable<Unit> CheckChangedAsObservable();
}
