/*
 * Holds the editable state of an image-process program: the variable list, one line property per
 * line, and the variable returned as the image. Lines can be rebuilt from a source, appended, or
 * deleted by index. Appends, deletions and ToSource read the current line order from the
 * control-and-bind array, not from ImageProcessLines. Changes to the return image made inside
 * these edits are wrapped in a lock scope so that CodeUpdateAsObservable does not report them.
 * Only EndUpdate, unlocked return-image changes and the first subscription emit an update.
 */
using ControlExtensions;
using ImageInterface;
using ImageProcess;
using ReactiveUtility;
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Controls;

namespace RenderImage;

public class ImageProcessProperties : IDisposable
{
    private readonly Subject<Unit> _updateEndSubject = new();
    private readonly MatWrapper _selectFileSource;
    private readonly ReactiveProperty<ImageProcessLineProperty[]> _imageProcessLines;
    private readonly ReactiveProperty<ImageProcessVariableId> _returnImage;
    private readonly ImageProcessVariableListProperty _variables;
    private readonly ReactiveProperty<ControlAndBind<Control, PropertyAndBind<ImageProcessLineItem, IDisposable>>[]> _controlAndBindsProperty;
    private readonly LockScope _returnImageLockScope = new();

    public ImageProcessProperties(ImageProcessSource source, MatWrapper selectFileSource)
    {
        _selectFileSource = selectFileSource;
        // The callback reads _controlAndBindsProperty when it is invoked, not now; during
        // construction that field is still null, so the null-conditional falls back to an empty
        // array.
        _variables = new ImageProcessVariableListProperty(source.VariableListSource, source.LineSources, () => _controlAndBindsProperty?.Value.Select(v => v.Bind.Property.Item).ToArray() ?? []);
        _imageProcessLines = new ReactiveProperty<ImageProcessLineProperty[]>(
            source.LineSources.Select(s => new ImageProcessLineProperty(s, _variables, _selectFileSource)).ToArray());
        _returnImage = new ReactiveProperty<ImageProcessVariableId>(source.ReturnVariableId);

        // Starts empty, so GetCurrentLines, AddNewLine and ToSource see no lines until an array is
        // set through ControlAndBindsProperty.
        _controlAndBindsProperty = new ReactiveProperty<ControlAndBind<Control, PropertyAndBind<ImageProcessLineItem, IDisposable>>[]>([]);
    }

    public ReactiveProperty<ImageProcessLineProperty[]> ImageProcessLines => _imageProcessLines;
    public ReactiveProperty<ImageProcessVariableId> ReturnImage => _returnImage;
    public ImageProcessVariableListProperty Variables => _variables;
    public ReactiveProperty<ControlAndBind<Control, PropertyAndBind<ImageProcessLineItem, IDisposable>>[]> ControlAndBindsProperty => _controlAndBindsProperty;

    public void UpdateFromSource(ImageProcessSource source)
    {
        _variables.UpdateFromSource(source.VariableListSource, source.LineSources);

        // While the lock is held, this change is filtered out of CodeUpdateAsObservable.
        using (_returnImageLockScope.CreateLockScope())
        {
            _returnImage.SetValue(source.ReturnVariableId);
        }

        // The previous line properties are disposed before being replaced, so the old array must
        // not be used afterwards.
        foreach (var lineProperty in _imageProcessLines.Value)
            lineProperty.Dispose();

        _imageProcessLines.SetValue(source.LineSources.Select(s => new ImageProcessLineProperty(s, _variables, _selectFileSource)).ToArray());
    }

    private ImageProcessLineProperty[] GetCurrentLines() => _controlAndBindsProperty.Value.Select(v => v.Bind.Property.Item).ToArray();

    public void AddNewLine(ImageProcessMethod method)
    {
        // The new line is appended after the existing lines, in their current order from the
        // control-and-bind array.
        var imageProcessLines = GetCurrentLines().Concat([method.CreateNewImageProcessLine(Variables, _selectFileSource)]).ToArray();

        using (_returnImageLockScope.CreateLockScope())
        {
            // Picks the last line whose return type name is "MatWrapper". For lines returning
            // MatWrapper, int, then a new MatWrapper, the return image becomes the new line's id.
            // If no line returns a MatWrapper, the return image stays unchanged.
            var lastImageLine = imageProcessLines.LastOrDefault(l => l.ReturnValue.TypeName == "MatWrapper");

            if (lastImageLine is not null)
            {
                _returnImage.SetValue(lastImageLine.ReturnValue.Id);
            }
        }

        _imageProcessLines.SetValue(imageProcessLines);
    }

    public void AddAndRemoveLine(int[] deleteIndexList)
    {
        // ToDictionary throws on a repeated index. Indexes outside the current lines match nothing
        // and are ignored.
        var selectedIndexList = deleteIndexList.ToDictionary(i => i, i => i);

        var imageProcessLines = GetCurrentLines();
        var updateImageProcessLines = imageProcessLines.Where((_, i) => !selectedIndexList.ContainsKey(i)).ToArray();
        var deleteImageProcessLines = imageProcessLines.Where((_, i) => selectedIndexList.ContainsKey(i)).ToArray();

        // Keyed by the deleted lines' return variables. This throws if two deleted lines have
        // equal return values.
        var removeVariables = deleteImageProcessLines.ToDictionary(r => r.ReturnValue, _ => true);

        var removeVariableIds = deleteImageProcessLines.ToDictionary(r => r.ReturnValue.Id, _ => true);

        // Any parameter of a remaining line that references a deleted variable is re-pointed to
        // the first selectable variable of its parameter type. Deleted variables and the line's
        // own return value are excluded from that choice. First() throws if no such variable is
        // left.
        foreach (var line in updateImageProcessLines)
        {
            foreach (var parameter in line.Parameters.Value.Values)
            {
                if (parameter.ParameterValue.Value is ImageProcessParameterValuePropertyReference reference)
                {
                    if (removeVariables.ContainsKey(reference.Variable))
                    {
                        var c = Variables.GetSelectableVariables(parameter.Definition.ParameterInfo.ParameterType.Name, [.. removeVariables.Select(p => p.Key), line.ReturnValue]).First();
                        var v = new ImageProcessParameterValuePropertyReference(c);
                        parameter.ParameterValue.SetValue(v);
                    }
                }
            }
        }

        using (_returnImageLockScope.CreateLockScope())
        {
            var returnImage = _returnImage.Value;
            // If the returned variable was deleted, the return image falls back to the last
            // remaining line's return variable, whatever its type. When no lines remain, it falls
            // back to OriginalImage.
            if (removeVariableIds.ContainsKey(returnImage))
            {
                _returnImage.SetValue(updateImageProcessLines.LastOrDefault()?.ReturnValue.Id ?? ImageProcessVariableId.OriginalImage);
            }
        }

        // Variables are removed only after surviving references have been re-pointed.
        foreach (var variable in removeVariables)
            _variables.Remove(variable.Key);

        // The deleted line properties are disposed before the shortened array is published.
        foreach (var lineProperty in deleteImageProcessLines)
            lineProperty.Dispose();

        _imageProcessLines.SetValue(updateImageProcessLines);
    }

    public void EndUpdate()
    {
        _updateEndSubject.OnNext(Unit.Default);
    }

    /// <summary>
    /// Merges explicit EndUpdate signals with return-image changes made outside the lock scope.
    /// Observable.Return adds one immediate signal per subscription, so each subscriber gets an
    /// initial update.
    /// </summary>
    public IObservable<Unit> CodeUpdateAsObservable()
    {
        return _updateEndSubject
            .Merge(_returnImage.ValueChangedAsObservable()
                .Where(_ => !_returnImageLockScope.Lock).ToUnit())
            .Merge(Observable.Return(Unit.Default));
    }

    public ImageProcessSource ToSource()
    {
        // Lines are serialized in the order held by the control-and-bind array.
        return new ImageProcessSource(
            _variables.ToSource(),
            _controlAndBindsProperty.Value.Select(l => l.Bind.Property.Item.ToSource()).ToArray(),
            _returnImage.Value);
    }

    public void Dispose()
    {
        _controlAndBindsProperty.Dispose();
        // Disposes each line property in the current array before disposing the property that
        // holds it.
        foreach (var lineProperty in _imageProcessLines.Value)
            lineProperty.Dispose();
        _imageProcessLines.Dispose();
        _returnImage.Dispose();
        _variables.Dispose();
        _updateEndSubject.Dispose();
    }
}
