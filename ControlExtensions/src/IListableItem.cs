using System;
using System.Windows.Controls;

namespace ControlExtensions;

public interface IListableItem<out TItem,TBind>:IDisposable 
    where TBind:IDisposable
{
    void SetChecked(bool value);
    bool GetChecked();
    IObservable<bool> CheckChangedAsObservable();
    TItem Item { get; }
    (Control, TBind) CreateControlAndBind();
}
