namespace ImageInterface;

/// <summary>
/// Key of one cache slot in an ImageSummarySource, compared by its Guid.
/// </summary>
public class ImageSummarySourceKey
{
    private readonly Guid _id;

    public ImageSummarySourceKey(Guid id)
    {
        _id = id;
    }

    protected bool Equals(ImageSummarySourceKey other) => _id.Equals(other._id);

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((ImageSummarySourceKey)obj);
    }

    public override int GetHashCode() => _id.GetHashCode();
}
