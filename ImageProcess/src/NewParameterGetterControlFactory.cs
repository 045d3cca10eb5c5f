/*
 * Defines how a WPF editing control is built for one process argument and bound to an existing
 * value. The returned getter exposes the control, a relative height weight, the current value as a
 * property and a stream that fires on change. It is disposable. The factory also builds a default
 * setting from the parameter info, an optional selected source image and a callback that picks a
 * selectable variable.
 */
using ImageInterface;
using OpenCvSharp;
using ReactiveUtility;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;

namespace ImageProcess
{
    public interface INewParameterGetterFactory
    {
        INewParameterGetter CreateControlAndBindParameter(ImageProcessVariableListProperty variableListProperty, ImageProcessVariableProperty ownReturnValue, IImageProcessParameterValueProperty? existValue, Func<Size> getImageSize);
        IImageProcessParameterValueSetting CreateDefaultParameter(ImageProcessParameterInfo parameterInfo, MatWrapper? selectedFileSource, Func<ImageProcessParameterInfo, ImageProcessVariableId?> getSelectableVariable);
    }

    public interface INewParameterGetter : IDisposable
    {
        Control Control { get; }
        int ControlHeightWeight { get; }
        IImageProcessParameterValueProperty GetNewParameter();
        IObservable<Unit> ParameterChangedAsObservable();
    }
}
