/*
 * Edits an enum-typed parameter through a combo box. The items come from the enum's values, each
 * written as "TypeName.Value". The chosen string is held in a reactive property and returned as a
 * direct parameter value. New parameters start from the default text in the parameter info, not
 * from the enum.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Controls;
using ControlExtensions;
using ImageInterface;
using OpenCvSharp;
using ReactiveUtility;

namespace ImageProcess
{
    public class NewParameterGetterFactoryEnum : INewParameterGetterFactory
    {
        private readonly Type _parameterType;
        public NewParameterGetterFactoryEnum(Type parameterType)
        {
            _parameterType = parameterType;
        }

        public INewParameterGetter CreateControlAndBindParameter(
            ImageProcessVariableListProperty variableListProperty,
            ImageProcessVariableProperty ownReturnValue,
            IImageProcessParameterValueProperty existValue,
            Func<Size> getImageSize)
        {
            // The "as" yields null when the existing value is some other kind, and the getter then
            // starts from an empty string.
            return new NewParameterGetterEnum(_parameterType, existValue as ImageProcessParameterValuePropertyDirect);
        }

        public IImageProcessParameterValueSetting CreateDefaultParameter(
            ImageProcessParameterInfo parameterInfo,
            MatWrapper selectedFileSource,
            Func<ImageProcessParameterInfo, ImageProcessVariableId> getSelectableVariable)
        {
            // The default text is passed through as is, with no check that it names one of the
            // enum's values.
            return new ImageProcessParameterValueSettingDirect(parameterInfo.DefaultValueText);
        }

        private class NewParameterGetterEnum : INewParameterGetter
        {
            private readonly ImageProcessComboBoxControl _comboBox;
            private readonly ReactiveProperty<string> _valueProperty;
            private readonly IDisposable _bind;

            public NewParameterGetterEnum(Type parameterType,
                ImageProcessParameterValuePropertyDirect defaultValue)
            {
                _comboBox = new ImageProcessComboBoxControl();
                // For an enum named Mode with values A and B, the items are "Mode.A" and "Mode.B".
                // Only the short type name is used, not the namespace.
                var items = parameterType
                    .GetEnumValues()
                    .Cast<object>()
                    .Select(v => v.ToString())
                    .Select(v => $"{parameterType.Name}.{v}")
                    .ToArray();
                _valueProperty = new ReactiveProperty<string>(defaultValue?.Value ?? string.Empty);
                // The returned binding is kept so it can be disposed together with the property.
                _bind = _comboBox.ComboBoxParameter.BindComboBox(_valueProperty,
                    SelectableItemGetterFactory.CreateForFirstDefault(items),
                    v => v.ToDisplayString());
            }
            public Control Control => _comboBox;
            public int ControlHeightWeight => 1;
            public IImageProcessParameterValueProperty GetNewParameter()
            {
                return new ImageProcessParameterValuePropertyDirect(_valueProperty.Value);
            }

            /// <summary>
            /// Emits one Unit per value change, hiding the string itself from listeners.
            /// </summary>
            public IObservable<System.Reactive.Unit> ParameterChangedAsObservable() => _valueProperty.ValueChangedAsObservable().ToUnit();

            public void Dispose()
            {
                // The binding is disposed before the property it observes.
                _bind.Dispose();
                _valueProperty.Dispose();
            }
        }
    }
}
