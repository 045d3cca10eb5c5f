/*
 * Scrolls a ScrollViewer to both coordinates of a point with a single call.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenderImage;

public static class ScrollViewerExtensions
{
	public static void SetScrollOffset(this ScrollViewer scrollViewer, Point scrollOffset)
	{
		scrollViewer.ScrollToHorizontalOffset(scrollOffset.X);
		scrollViewer.ScrollToVerticalOffset(scrollOffset.Y);
	}
} 
