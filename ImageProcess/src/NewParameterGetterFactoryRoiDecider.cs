/*
 * Edits a region-of-interest parameter in a dedicated control. It weighs five times the height of
 * the one-line editors. The default region is ratio-based, with left, top, width and height of
 * 0.25, 0.25, 0.5 and 0.5. On a 640x480 image, reading these as fractions gives left 160, top 120,
 * width 320 and height 240. New parameters and getters without an existing ROI value both start
 * from this default.
 */
using System;
using System.Reactive.Linq;
using System.Windows.Controls;
using ControlExtensions;
using ImageInterface;
using OpenCvSharp;
using ReactiveUtility;

namespace ImageProcess
{
    public class NewParameterGetterFactoryRoiDecider : INewParameterGetterFactory
    {
        public INewParameterGetter CreateControlAndBindParameter(
            ImageProcessVariableListProperty variableListProperty,
            ImageProcessVariableProperty ownReturnValue,
            IImageProcessParameterValueProperty existValue,
            Func<Size> getImageSize)
        {
            // The "as" yields null for any other kind of existing value, and the getter then
            // starts from the default region.
            return new NewParameterGetterRoiDecider(existValue as ImageProcessParameterValuePropertyRoiDecider, getImageSize);
        }

        public IImageProcessParameterValueSetting CreateDefaultParameter(
            ImageProcessParameterInfo parameterInfo,
            MatWrapper selectedFileSource,
            Func<ImageProcessParameterInfo, ImageProcessVariableId> getSelectableVariable)
        {
            return new ImageProcessParameterValueSettingRoiDecider(CreateDefault());
        }

        /// <summary>
        /// A new instance is returned on each call, so editing one parameter never changes
        /// another's default.
        /// </summary>
        public static ImageProcessParameterRoiDeciderLTWHRatio CreateDefault()
        {
            return new ImageProcessParameterRoiDeciderLTWHRatio(0.25, 0.25, 0.5, 0.5);
        }

        private class NewParameterGetterRoiDecider : INewParameterGetter
        {
            private readonly ImageProcessRoiDeciderEditControl _control;
            private readonly IReactiveProperty<IImageProcessParameterRoiDecider> _settingProperty;
            private readonly IDisposable _bind;

            public NewParameterGetterRoiDecider(
                ImageProcessParameterValuePropertyRoiDecider defaultValue,
                Func<Size> getImageSize)
            {
                _control = new ImageProcessRoiDeciderEditControl();
                _settingProperty = new ReactiveProperty<IImageProcessParameterRoiDecider>(
                    defaultValue?.RoiDecider  ?? CreateDefault());
                // The image size is read once, here. Later changes in image size are not passed to
                // the control.
                _bind = _control.Bind(_settingProperty, getImageSize.Invoke());
            }

            public Control Control => _control;
            /// <summary>
            /// A relative weight, compared with the value 1 used by the enum, numeric and reference
            /// getters.
            /// </summary>
            public int ControlHeightWeight => 5;

            public IImageProcessParameterValueProperty GetNewParameter()
            {
                return new ImageProcessParameterValuePropertyRoiDecider(_settingProperty.Value);
            }
            public IObservable<System.Reactive.Unit> ParameterChangedAsObservable() => _settingProperty.ValueChangedAsObservable().ToUnit();
            
            public void Dispose()
            {
                // The binding is disposed before the reactive setting it writes to.
                _bind.Dispose();
                _settingProperty.Dispose();
            }
        }
    }
}
