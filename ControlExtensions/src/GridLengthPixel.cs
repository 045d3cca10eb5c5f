/*
 * Holds a length in pixels as an immutable double.
 */
namespace ControlExtensions;

public class GridLengthPixel
{
	private readonly double _pixel;

	public GridLengthPixel(double pixel)
	{
		_pixel = pixel;
	}

	public double Pixel => _pixel;
}
