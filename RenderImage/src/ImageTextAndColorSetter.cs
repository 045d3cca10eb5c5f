/*
 * Fills a PixelValueControl with the text for one image pixel, sets the text to black or white
 * depending on that pixel's brightness, and places the control over the pixel's cell on a canvas.
 * UpdateTextAndPosition calls SetTextAndColor, which gets the text and color from GetTextAndColor.
 * It then sizes the font from the cell width and moves and sizes the control through
 * SetTextBlockPosition.
 */
using ControlExtensions;
using ImageInterface;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace RenderImage
{
  public static class ImageTextAndColorSetter
  {
    public static void UpdateTextAndPosition(this PixelValueControl pixelValueControl, OpenCvSharp.Point addPoint, ControlImagePosition controlImagePosition, IRenderImageProperty renderImageProperty)
    {
      var text = SetTextAndColor(pixelValueControl, addPoint, renderImageProperty);
      // Only non-empty lines are counted, so empty text for an out-of-range point gives 0 lines
      // and the larger font. With a cell 80 wide, four or more lines give font size 10 and fewer
      // lines give 16.
      var lineCount = text.Split(System.Environment.NewLine, System.StringSplitOptions.RemoveEmptyEntries).Length;
      double sizeRatio = (lineCount >= 4) ? 8.0 : 5.0;
      pixelValueControl.TextFontSize = controlImagePosition.PointSizeInControl.Width / sizeRatio;
      SetTextBlockPosition(controlImagePosition, addPoint, pixelValueControl);
    }

    public static string SetTextAndColor(this PixelValueControl pixelValueControl, OpenCvSharp.Point point, IRenderImageProperty renderImageProperty)
    {
      var (text, color) = GetTextAndColor(renderImageProperty, point);
      pixelValueControl.ValueText = text;
      pixelValueControl.PositionText = $"({point.X.ToCulturedString()}, {point.Y.ToCulturedString()})";
      pixelValueControl.TextForeGround = new SolidColorBrush(color);
      return text;
    }

    private static (string text, Color color) GetTextAndColor(IRenderImageProperty renderImageProperty, OpenCvSharp.Point point)
    {
      var imageSize = renderImageProperty.U8C3DisplayImage?.Size() ?? new OpenCvSharp.Size(0, 0);
      // With no display image the size is 0x0, so every point falls here and gets empty text in
      // black.
      if(point.X < 0 || imageSize.Width <= point.X || point.Y < 0 || imageSize.Height <= point.Y)
        return ("", Colors.Black);

      string text = string.Join(
        System.Environment.NewLine,
        renderImageProperty.GetPointText(point));

      var pixel = renderImageProperty.U8C3DisplayImage?.Mat.At<OpenCvSharp.Vec3b>(point.Y, point.X);
      // Brightness is the plain mean of the three 8-bit channels, so (200, 100, 90) averages 130
      // and gives black text.
      var textColor = pixel == null ? Colors.Black : GetTextColor(new double[] { pixel.Value.Item0, pixel.Value.Item1, pixel.Value.Item2 }.Average());
      return (text, textColor);
    }
    private static Color GetTextColor(double brightness8Bit) => brightness8Bit >= 128 ? Colors.Black : Colors.White;

    private static void SetTextBlockPosition(ControlImagePosition controlImagePosition, OpenCvSharp.Point addPoint, PixelValueControl textBlock)
    {
      // The control is aligned with the top-left of the pixel's cell and sized to fill that cell.
      var point = controlImagePosition.GetPointLeftTopInControl(addPoint);
      Canvas.SetLeft(textBlock, point.X);
      Canvas.SetTop(textBlock, point.Y);
      textBlock.Width = controlImagePosition.PointSizeInControl.Width;
      textBlock.Height = controlImagePosition.PointSizeInControl.Height;
    }
  }
}
