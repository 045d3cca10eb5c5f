/*
 * Builds two script processors from one processing source, one from code generated for reference
 * processing and one without it; both return the variable given by ReturnVariableId. Process
 * chooses the processor by the isReference flag and passes the flag on. Equality and hashing
 * depend only on the two processors, not on the source.
 */
using System.Threading;
using ControlExtensions;
using ImageInterface;
using ImageProcessScript;

namespace RenderImage;

public class ImageProcessor
{
    private readonly ImageProcessSource _processSource;
    private readonly ImageScriptProcessor _processor;
    private readonly ImageScriptProcessor _processorForReference;

    public ImageProcessor(ImageProcessSource processSource)
    {
        _processSource = processSource;

        var returnValueName =
            processSource.VariableListSource.GetVariableCodeName(processSource.ReturnVariableId);

        _processor = new ImageScriptProcessor(CreateCode(processSource, false), returnValueName);

        _processorForReference = new ImageScriptProcessor(CreateCode(processSource, true), returnValueName);
    }

    /// <summary>
    /// When the source has no lines, no code is generated and null is passed to the processor.
    /// </summary>
    private static string? CreateCode(ImageProcessSource processSource, bool isReference)
    {
        if (!processSource.LineSources.Any())
        {
            return null;
        }

        return processSource.CreateCode(isReference);
    }

    public ImageProcessSource ProcessSource => _processSource;

    public ImageProcessResult Process(MatWrapper imageSource, bool isReference, IReferenceImages referenceImages, CancellationToken cancellationToken)
    {
        return (isReference ? _processorForReference : _processor).Process(imageSource, referenceImages, isReference, cancellationToken);
    }

    protected bool Equals(ImageProcessor other)
    {
        return _processor.Equals(other._processor) &&
               _processorForReference.Equals(other._processorForReference);
    }

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((ImageProcessor)obj);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(_processor, _processorForReference);
    }
}
