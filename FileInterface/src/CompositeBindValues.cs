using System.Runtime.Serialization;
using ImageInterface;

namespace FileInterface;

/// <summary>
/// Saved view positions of a cell's files: for each file index, one position per content type, so
/// a file loaded at the same index later starts where the previous one was left.
/// </summary>
[DataContract(Name = "CompositeBindValues", Namespace = "")]
[KnownType(typeof(ImageRenderPosition))]
public class CompositeBindValues
{
    [DataMember(Name = "Values", IsRequired = true)]
    private readonly Dictionary<string, IContentPosition>[] _values;

    public CompositeBindValues(Dictionary<string, IContentPosition>[] values)
    {
        _values = values;
    }

    public int Count => _values.Length;

    /// <summary>
    /// Empty for an index with nothing saved.
    /// </summary>
    public Dictionary<string, IContentPosition> GetBindValues(int index) => index < _values.Length ? _values[index] : [];

    /// <summary>
    /// Null when nothing of that content type is saved at the index.
    /// </summary>
    public IContentPosition? GetSingleBindValue(string contentTypeName, int index) =>
        GetBindValues(index).TryGetValue(contentTypeName, out var value) ? value : null;

    public static CompositeBindValues Empty => new([]);
}
