/*
 * Keeps a slider-and-button control and a reactive double property in step both ways, returning
 * one disposable that ends the control's own binding and both subscriptions together.
 */
using DataKeyValue;
using ImageInterface;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.TextFormatting;
using System.Windows.Media.Media3D;
using ControlExtensions;
using System.Reactive.Linq;
using ReactiveUtility;
namespace DataGridReport
{
/// <summary>
/// SliderAndButtonControlとIReactivePropertyの双方向バインドクラス。
/// </summary>
public static class SliderAndButtonControlBinder
{
/// <summary>
/// SliderAndButtonControlとIReactivePropertyの双方向バインドメソッド。
/// </summary>
/// <param name="sliderAndButtonControl"></param>
/// <param name="valueProperty"></param>
/// <returns></returns>
public static IDisposable BindSliderAndButton( SliderAndButtonControl sliderAndButtonControl,
IReactiveProperty<double> valueProperty)
{
// Shared by both subscriptions so that a value pushed from the property into the control is not
// written back to the property.
var lockScope = new LockScope();
return new CompositeDisposable
(
sliderAndButtonControl.BindSliderAndButton(),
valueProperty.ValueChangedAsObservable().SubscribeWithCatch(v =>
{
// While this scope is open, the Where filter below drops the control's resulting change
// notification.
using( lockScope.CreateLockScope())
sliderAndButtonControl.Value = v;
}),
sliderAndButtonControl.ValueChangedAsObservable()
.Where( _ => ! lockScope.Lock)
.SubscribeWithCatch( _ =>
{
// Reached only for changes that did not come from the property.
valueProperty.SetValue( sliderAndButtonControl.Value);
})
);
}
}
}
