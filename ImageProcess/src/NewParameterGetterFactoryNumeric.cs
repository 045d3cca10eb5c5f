/*
 * Edits a numeric parameter with a plus/minus control bound to a reactive double, using the given
 * style, step and range. Values cross the boundary as invariant-culture strings: an existing
 * direct value is parsed, and GetNewParameter formats the result back. That way "0.5" round-trips
 * the same under any UI culture. The constructor default is used only when no direct existing
 * value is given. CreateDefaultParameter takes the parameter info's default text instead.
 */
using System;
using System.Globalization;
using System.Reactive.Linq;
using System.Windows.Controls;
using ControlExtensions;
using ImageInterface;
using OpenCvSharp;
using ReactiveUtility;

namespace ImageProcess
{
    public class NewParameterGetterFactoryNumeric : INewParameterGetterFactory
    {
        /// <summary>
        /// Style, step and range are passed to the control unchanged for each getter created.
        /// </summary>
        private readonly INumericalValueStyle _numericalStyle;
        private readonly double _increment;
        private readonly Range<double> _range;
        private readonly double _defaultValue;

        public NewParameterGetterFactoryNumeric(
            INumericalValueStyle numericalStyle,
            double increment,
            Range<double> range,
            double defaultValue)
        {
            _numericalStyle = numericalStyle;
            _increment = increment;
            _range = range;
            _defaultValue = defaultValue;
        }

        public INewParameterGetter CreateControlAndBindParameter(
            ImageProcessVariableListProperty variableListProperty,
            ImageProcessVariableProperty ownReturnValue,
            IImageProcessParameterValueProperty existValue,
            Func<Size> getImageSize)
        {
            // double.Parse throws FormatException for non-numeric text and ArgumentNullException
            // for a null string. Any existing value that is not a direct value falls back to the
            // constructor default.
            var defaultValue = existValue is ImageProcessParameterValuePropertyDirect direct
                ? double.Parse(direct.Value, CultureInfo.InvariantCulture)
                : _defaultValue;
            return new NewParameterGetterNumeric(_numericalStyle, _increment, _range, defaultValue);
        }

        public IImageProcessParameterValueSetting CreateDefaultParameter(
            ImageProcessParameterInfo parameterInfo,
            MatWrapper selectedFileSource,
            Func<ImageProcessParameterInfo, ImageProcessVariableId> getSelectableVariable)
        {
            // The constructor's default number is not used here. The stored text comes straight
            // from the parameter info.
            return new ImageProcessParameterValueSettingDirect(parameterInfo.DefaultValueText);
        }

        private class NewParameterGetterNumeric : INewParameterGetter
        {
            private readonly ReactiveProperty<double> _valueProperty;
            private readonly IDisposable _bind;
            private readonly NumericPlusMinusControl _control;

            public NewParameterGetterNumeric(
                INumericalValueStyle numericalStyle,
                double increment,
                Range<double> range,
                double defaultValue)
            {
                _control = new NumericPlusMinusControl();
                _valueProperty = new ReactiveProperty<double>(defaultValue);
                // Stepping and range limits are left to the control's binding. The reactive
                // property itself does not clamp.
                _bind = _control.Bind(_valueProperty, numericalStyle, increment, range);
            }
            public Control Control => _control;
            public int ControlHeightWeight => 1;
            public IImageProcessParameterValueProperty GetNewParameter()
            {
                // For example, 1.5 becomes "1.5" and never "1,5", matching the invariant parse
                // above.
                return new ImageProcessParameterValuePropertyDirect(_valueProperty.Value.ToString(CultureInfo.InvariantCulture));
            }
            public IObservable<System.Reactive.Unit> ParameterChangedAsObservable() => _valueProperty.ValueChangedAsObservable().ToUnit();

            public void Dispose()
            {
                // The binding is disposed first, so the control no longer writes into a disposed
                // property.
                _bind.Dispose();
                _valueProperty.Dispose();
            }
        }
    }
}
