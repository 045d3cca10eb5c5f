/*
 * Gives one variable an editable, observable form. Its id and type are fixed at construction. Its
 * name sits in a reactive property that SetName replaces and ValueString exposes read-only.
 * ToSetting turns it back into storable form.
 */
using System;
using ImageInterface;
using ReactiveUtility;

namespace ImageProcess
{
    public class ImageProcessVariableProperty : IDisposable
    {
        private readonly IReactiveProperty<IImageProcessVariableName> _variableName;
        private readonly string _typeName;
        private readonly ImageProcessVariableId _id;

        public ImageProcessVariableProperty(ImageProcessVariableSource source)
        {
            _id = source.Id;
            _typeName = source.TypeName;
            _variableName = new ReactiveProperty<IImageProcessVariableName>(source.VariableName);
        }

        public ImageProcessVariableId Id => _id;

        public string TypeName => _typeName;

        /// <summary>
        /// Builds a new composite value on each access.
        /// </summary>
        public ImageProcessVariableIdAndTypeName IdAndTypeName => new ImageProcessVariableIdAndTypeName(_id, _typeName);

        public IReadonlyReactiveProperty<IImageProcessVariableName> ValueString => _variableName;

        public ImageProcessVariableSetting ToSetting()
        {
            // Returns null while the name is anything other than an ImageProcessVariableName, such
            // as the original-image name. After SetName the result is never null.
            return _variableName.Value is ImageProcessVariableName variableName ?
                new ImageProcessVariableSetting(_id,_typeName, variableName.CodeName) : null;
        }

        public void SetName(string name)
        {
            _variableName.SetValue(new ImageProcessVariableName(name));
        }
        
        public void Dispose()
        {
            // Disposing ends the reactive name, so subscribers to ValueString stop receiving
            // changes.
            _variableName.Dispose();
        }
    }
}
