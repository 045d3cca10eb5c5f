/*
 * Wraps a zoom factor as a serializable value with value equality.
 */
using System.Runtime.Serialization;

namespace ImageInterface;

[DataContract(Name = "DisplayZoom", Namespace = "")]
public class DisplayZoom
{
    [DataMember(Name = "Zoom", IsRequired = true)]
    private readonly double _zoom;

    public DisplayZoom(double zoom)
    {
        _zoom = zoom;
    }

    public double Zoom => _zoom;

    /// <summary>
    /// Returns a new instance on each access.
    /// </summary>
    public static DisplayZoom One => new(1.0);

    protected bool Equals(DisplayZoom other)
    {
        // double.Equals treats NaN as equal to NaN, so two NaN zooms compare equal and hash alike.
        return _zoom.Equals(other._zoom);
    }

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((DisplayZoom)obj);
    }

    public override int GetHashCode()
    {
        return _zoom.GetHashCode();
    }
}
