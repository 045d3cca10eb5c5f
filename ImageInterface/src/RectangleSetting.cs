/*
 * Stores a region rectangle as four required integers for the data contract. The constructor
 * copies them out of an OpenCV Rect.
 */
using System.Runtime.Serialization;
using OpenCvSharp;

namespace ImageInterface;

/// <summary>
/// Serializable rectangle of a region setting, stored as four integers.
/// </summary>
[DataContract(Name = "RectangleSetting", Namespace = "")]
public class RectangleSetting
{
    [DataMember(Name = "X", IsRequired = true)]
    private readonly int _x;

    [DataMember(Name = "Y", IsRequired = true)]
    private readonly int _y;

    [DataMember(Name = "Width", IsRequired = true)]
    private readonly int _width;

    [DataMember(Name = "Height", IsRequired = true)]
    private readonly int _height;

    public RectangleSetting(Rect rect)
    {
        _x = rect.X;
        _y = rect.Y;
        _width = rect.Width;
        _height = rect.Height;
    }

    /// <summary>
    /// Builds a new Rect on each call; for example, a stored (10, 20, 30, 40) comes back with the
    /// same X, Y, Width and Height.
    /// </summary>
    public Rect GetRect() => new(_x, _y, _width, _height);
}
