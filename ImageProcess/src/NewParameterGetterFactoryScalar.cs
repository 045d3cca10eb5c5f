/*
 * Edits scalar arguments. Creating a getter ignores the variable list, the return value and the
 * image size: it only seeds a reactive setting property from the existing scalar value, or from
 * the default. An edit control is bound to that property, so edits in the control flow into it.
 * Reads and change notifications both go through this one property. The getter owns both the
 * binding and the property and releases them on dispose.
 */
using ControlExtensions;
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
    public class NewParameterGetterFactoryScalar : INewParameterGetterFactory
    {
        public INewParameterGetter CreateControlAndBindParameter(ImageProcessVariableListProperty variableListProperty, ImageProcessVariableProperty ownReturnValue, IImageProcessParameterValueProperty? existValue, Func<OpenCvSharp.Size> getImageSize)
        {
            // The 'as' cast yields null for any value that is not a scalar property, so a
            // mismatched existing value falls back to the default setting.
            return new NewParameterGetterScalar(existValue as ImageProcessParameterValuePropertyScalar);
        }

        public IImageProcessParameterValueSetting CreateDefaultParameter(ImageProcessParameterInfo parameterInfo, MatWrapper? selectedFileSource, Func<ImageProcessParameterInfo, ImageProcessVariableId?> getSelectableVariable)
        {
            // With no selected image the fixed default is used; otherwise the default is built
            // from the image's channel count, e.g. a 3-channel Mat passes 3.
            return new ImageProcessParameterValueSettingScalar(selectedFileSource == null
                ? ImageProcessScalarSetting.Default
                : ImageProcessScalarSetting.CreateDefault(selectedFileSource.Mat.Channels()));
        }

        private class NewParameterGetterScalar : INewParameterGetter
        {
            private readonly ImageProcessScalarEditControl _control;
            private readonly IReactiveProperty<ImageProcessScalarSetting> _settingProperty;
            private readonly IDisposable _bind;

            public NewParameterGetterScalar(ImageProcessParameterValuePropertyScalar? defaultValue)
            {
                _control = new ImageProcessScalarEditControl();
                _settingProperty = new ReactiveProperty<ImageProcessScalarSetting>(defaultValue?.Setting ?? ImageProcessScalarSetting.Default);
                // The binding is kept so Dispose can release it.
                _bind = _control.Bind(_settingProperty);
            }

            public Control Control => _control;
            public int ControlHeightWeight => 2;
            public IImageProcessParameterValueProperty GetNewParameter()
            { 
                // Wraps the setting as it is at call time; call again after further edits to get
                // the latest value.
                return new ImageProcessParameterValuePropertyScalar(_settingProperty.Value);
            }

            public IObservable<Unit> ParameterChangedAsObservable()
            {
                // Maps each setting change to Unit, so subscribers learn only that something
                // changed and must call GetNewParameter for the value.
                return _settingProperty.ValueChangedAsObservable().ToUnit();
            }

            public void Dispose()
            {
                // The binding is released before the property it is attached to is disposed.
                _bind.Dispose();
                _settingProperty.Dispose();
            }
        }
    }
}
