/*
 * Edits parameters that refer to another variable, as a plain reference or a switch reference
 * depending on a flag. The getter lists the variables that are selectable for the parameter type's
 * short name and leaves out the step's own return value. It shows them in a combo box by display
 * name and throws when none remain. It preselects the existing referenced variable if it is still
 * offered, otherwise the first item. For a new parameter, a caller-supplied callback picks the
 * variable id.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using ControlExtensions;
using ImageInterface;
using OpenCvSharp;
using ReactiveUtility;

namespace ImageProcess
{
    public class NewParameterGetterFactoryReference : INewParameterGetterFactory
    {
        private readonly Type _parameterType;
        /// <summary>
        /// When true, the switch-reference variants are produced, both for default settings and for
        /// new parameters.
        /// </summary>
        private readonly bool _useReference;

        public NewParameterGetterFactoryReference(Type parameter, bool useReference)
        {
            _parameterType = parameter;
            _useReference = useReference;
        }

        public INewParameterGetter CreateControlAndBindParameter(
            ImageProcessVariableListProperty variableListProperty,
            ImageProcessVariableProperty ownReturnValue,
            IImageProcessParameterValueProperty existValue,
            Func<Size> getImageSize)
        {
            return new NewParameterGetterReference(variableListProperty, ownReturnValue, existValue,
                _parameterType.Name, _useReference);
        }

        public IImageProcessParameterValueSetting CreateDefaultParameter(
            ImageProcessParameterInfo parameterInfo,
            MatWrapper selectedFileSource,
            Func<ImageProcessParameterInfo, ImageProcessVariableId> getSelectableVariable)
        {
            // This factory only wraps the id. Choosing the variable is entirely up to the
            // callback.
            var variableId = getSelectableVariable.Invoke(parameterInfo);
            if (_useReference)
            {
                return new ImageProcessParameterValueSettingSwitchReference(variableId);
            }

            return new ImageProcessParameterValueSettingReference(variableId);
        }

        private class NewParameterGetterReference : INewParameterGetter
        {
            private readonly bool _useReference;
            private readonly ReactiveProperty<ImageProcessVariableProperty> _variableProperty;
            private readonly IDisposable _bind;
            private readonly ImageProcessComboBoxControl _control;

            public NewParameterGetterReference(
                ImageProcessVariableListProperty variableListProperty,
                ImageProcessVariableProperty ownReturnValue,
                IImageProcessParameterValueProperty defaultValue,
                string typeName,
                bool useReference)
            {
                _useReference = useReference;
                _control = new ImageProcessComboBoxControl();
                // Passing ownReturnValue as an exclusion keeps the step's own result out of the
                // choices.
                var items = variableListProperty.GetSelectableVariables(typeName, new[] {ownReturnValue});
                // The throw happens before the reactive property or the binding exists, so nothing
                // disposable is left behind.
                if (items.Any() == false)
                {
                    throw new ImageProcessEditNoParameterException(typeName);
                }

                _variableProperty = new ReactiveProperty<ImageProcessVariableProperty>(
                    GetDefaultVariable(items, defaultValue));
                _bind = new CompositeDisposable(
                    _control.ComboBoxParameter.BindComboBox
                    (
                        _variableProperty,
                        SelectableItemGetterFactory.CreateForFirstDefault(items),
                        p =>
                        {
                            // The display name is read once, when the item is built. The item
                            // holds a string, not a binding to ValueString.
                            var comboBoxItem = new ComboBoxItem();
                            comboBoxItem.Content = p.ValueString.Value.DisplayName;
                            return comboBoxItem;
                        }
                    )
                );
            }

            /// <summary>
            /// A null or non-reference existing value gives the first item. So does a reference
            /// whose variable is no longer offered. Contains uses reference equality, because
            /// ImageProcessVariableProperty does not override Equals. The stored variable must
            /// therefore be the same instance as one in the list.
            /// </summary>
            private static ImageProcessVariableProperty GetDefaultVariable(
                ImageProcessVariableProperty[] selectable,
                IImageProcessParameterValueProperty parameterValue)
            {
                if (parameterValue is IImageProcessParameterValuePropertyReference valueRef == false)
                {
                    return selectable.First();
                }

                if (selectable.Contains(valueRef.Variable))
                {
                    return valueRef.Variable;
                }

                return selectable.First();
            }

            public Control Control => _control;
            public int ControlHeightWeight => 1;

            public IImageProcessParameterValueProperty GetNewParameter()
            {
                if (_useReference)
                {
                    // Both branches wrap the combo box's current selection. Only the wrapper type
                    // differs.
                    return new ImageProcessParameterValuePropertySwitchReference(_variableProperty.Value);
                }

                return new ImageProcessParameterValuePropertyReference(_variableProperty.Value);
            }

            public IObservable<System.Reactive.Unit> ParameterChangedAsObservable() => _variableProperty.ValueChangedAsObservable().ToUnit();

            public void Dispose()
            {
                _bind.Dispose();
                _variableProperty.Dispose();
            }
        }
        /// <summary>
        /// Carries the parameter type name so a caller can report which type had no selectable
        /// variable.
        /// </summary>
        public class ImageProcessEditNoParameterException : Exception
        {
            private readonly string _parameterTypeName;

            public ImageProcessEditNoParameterException(string parameterTypeName)
            {
                _parameterTypeName = parameterTypeName;
            }

            public string ParameterTypeName => _parameterTypeName;
        }
    }
}
