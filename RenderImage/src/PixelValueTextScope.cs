/*
 * Ties a PixelValueControl's presence on a Canvas to an object's lifetime: the constructor adds it
 * to the canvas children and Dispose removes it.
 */
using System.Windows.Controls;
using OpenCvSharp;

namespace RenderImage;

/// <summary>
/// PixelValueControlをCanvas.ChildrenからRemoveするDisposable
/// </summary>
public class PixelValueTextScope : IDisposable
{
	private readonly Point _point;
	private readonly PixelValueControl _pixelValueControl;
	private readonly Canvas _canvas;

	/// <summary>
	/// The control appears on the canvas as soon as the scope is constructed, and the point is only
	/// stored for callers.
	/// </summary>
	public PixelValueTextScope(Point point, PixelValueControl pixelValueControl, Canvas canvas)
	{
		_point = point;
		_pixelValueControl = pixelValueControl;
		_canvas = canvas;
		canvas.Children.Add(pixelValueControl);
	}
	public Point Point => _point;
	public PixelValueControl PixelValueControl => _pixelValueControl;
	public void Dispose()
	{
		_canvas.Children.Remove(_pixelValueControl);
	}
}
