/*
 * Shows a pixel's value and position as two text lines whose color and size are set together
 * through wrapper properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RenderImage;

/// <summary>
/// PixelValueControl.xaml の相互作用ロジック
/// </summary>
public partial class PixelValueControl : UserControl
{
	public PixelValueControl()
	{
		InitializeComponent();
	}

	public string ValueText
	{
		get => TextBlockPixelValue.Text;
		set => TextBlockPixelValue.Text = value;
	}

	public string PositionText
	{
		get => TextBlockPixelPosition.Text;
		set => TextBlockPixelPosition.Text = value;
	}

	public Brush TextForeGround
	{
		// Reads only the value line's brush; the setter keeps both lines the same.
		get => TextBlockPixelValue.Foreground;
		set
		{
			TextBlockPixelValue.Foreground = value;
			TextBlockPixelPosition.Foreground = value;

		}
	}

	public double TextFontSize
	{
		get => TextBlockPixelValue.FontSize;
		set
		{
			TextBlockPixelValue.FontSize = value;
			// The position line is three quarters of the value size, so 16 gives 12.
			TextBlockPixelPosition.FontSize = value * 0.75d;
		}
	}
}
