/*
 * A side-bar frame that shows a title, an icon and one content control, replacing the old ones on
 * each SetControl call.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenderImage;

/// <summary>
/// ImageSideBarMultiUnitControl.xaml の相互作用ロジック
/// </summary>
public partial class ImageSideBarMultiUnitControl : UserControl
{
	public ImageSideBarMultiUnitControl()
	{
		InitializeComponent();
	}

	public void SetControl(UIElement control, string title, UIElement icon)
	{
		this.TextBlockTitle.Text = title;
		// Clearing first keeps at most one icon and one content child. In WPF, an element that
		// already has a parent panel cannot be added here.
		this.GridIcon.Children.Clear();
		this.GridIcon.Children.Add(icon);
		this.GridContents.Children.Clear();
		this.GridContents.Children.Add(control);
	}
}
