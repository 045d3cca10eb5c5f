/*
 * Converts between image pixel coordinates and control coordinates, using the image's top-left
 * corner in the control and the size of one pixel in control units. Instances compare by value.
 */
using System.Windows;
using OpenCvSharp;

namespace RenderImage;

public class ControlImagePosition
{
    private readonly System.Windows.Point _leftTopInControl;
    private readonly System.Windows.Size _pointSizeInControl;

    public ControlImagePosition(System.Windows.Point leftTopInControl, System.Windows.Size pointSizeInControl)
    {
        _leftTopInControl = leftTopInControl;
        _pointSizeInControl = pointSizeInControl;
    }

    public System.Windows.Size PointSizeInControl => _pointSizeInControl;
    
    /// <summary>
    /// Floors the left/top and ceils the right/bottom, so every pixel the rectangle touches is
    /// included. With left-top X 10 and pixel width 2, roi Left 13 and Right 17 give left
    /// floor(1.5)=1 and right ceil(3.5)=4.
    /// </summary>
    public OpenCvSharp.Rect GetInnerRoi(System.Windows.Rect roi)
    {
        var left = (int)Math.Floor((roi.Left - _leftTopInControl.X) / _pointSizeInControl.Width);
        var right = (int)Math.Ceiling((roi.Right - _leftTopInControl.X) / _pointSizeInControl.Width);
        
        var top = (int)Math.Floor((roi.Top - _leftTopInControl.Y) / _pointSizeInControl.Height);
        var bottom = (int)Math.Ceiling((roi.Bottom - _leftTopInControl.Y) / _pointSizeInControl.Height);

        return OpenCvSharp.Rect.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// Returns a pixel's top-left corner in the control: with left-top X 10 and width 2, pixel X 4
    /// maps to 10+4*2=18.
    /// </summary>
    public System.Windows.Point GetPointLeftTopInControl(OpenCvSharp.Point point)
    {
        var controlX = _leftTopInControl.X + point.X * _pointSizeInControl.Width;
        var controlY = _leftTopInControl.Y + point.Y * _pointSizeInControl.Height;
        return new System.Windows.Point(controlX, controlY);
    }

    #region Equals

    protected bool Equals(ControlImagePosition other)
    {
        return _leftTopInControl == other._leftTopInControl && _pointSizeInControl == other._pointSizeInControl;
    }

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Comparing exact types means an instance of a derived type never equals a base instance.
        if (obj.GetType() != this.GetType()) return false;
        return Equals((ControlImagePosition)obj);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(_leftTopInControl, _pointSizeInControl);
    }

    #endregion
}
