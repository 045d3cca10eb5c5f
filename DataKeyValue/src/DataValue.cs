/*
 * A value displayed for a data key: either text or an image, never both, since the constructor is
 * private and each factory sets exactly one.
 */
using ControlExtensions;
using OpenCvSharp;
using OpenCvSharp.WpfExtensions;

namespace DataKeyValue;

public class DataValue
{
  private readonly string? _text;
  private readonly DataImage? _image;

  private DataValue(string? text, DataImage? image)
  {
    _text = text;
    _image = image;
  }

  public string? Text => _text;
  public DataImage? Image => _image;

  public static DataValue FromInt(int value) => ForText(value.ToCulturedString());
  /// <summary>
  /// Numbers are stored as text: ints via ToCulturedString and doubles via DoubleTo8DigitString.
  /// </summary>
  public static DataValue FromDouble(double value) => ForText(value.DoubleTo8DigitString());

  public static DataValue ForText(string text) => new(text, null);

  /// <summary>
  /// Images converted from a Mat get FixMaximumSize false; bitmaps from a control get true.
  /// </summary>
  public static DataValue FromMat(Mat image) =>
    new(null, new(image.ToBitmapSource(), false));

  public static DataValue FromControl(System.Windows.Media.Imaging.BitmapSource bitmapSource) =>
    new(null, new(bitmapSource, true));
}
