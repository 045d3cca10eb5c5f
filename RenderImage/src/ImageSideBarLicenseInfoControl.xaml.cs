/*
 * A side-bar panel that shows a formatted license message and turns each button click into a
 * license-window request sent to the caller's observer.
 */
using ControlExtensions;
using System.Reactive;
using ReactiveUnit = System.Reactive.Unit;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;

namespace RenderImage;

/// <summary>
/// ImageSideBarLicenseInfoControl.xaml の相互作用ロジック
/// </summary>
public partial class ImageSideBarLicenseInfoControl : UserControl
{
	public ImageSideBarLicenseInfoControl()
	{
		this.InitializeComponent();
		// Fills the resource message's placeholder with the number 30, formatted by
		// ToCulturedString.
		this.TextBlockLicenseInfo.Text = string.Format(
			ImageDebuggerResource.Properties.Resources.Message_ImageSideBarLicenseRequired,
			ValueToStringExtensions.ToCulturedString(30));
	}

	public IDisposable Bind(IObserver<ReactiveUnit> licenseWindowRequestObserver)
		=> this.ButtonShowLicenseWindow.ClickAsObservable().SubscribeWithCatch(_ => licenseWindowRequestObserver.OnNext(ReactiveUnit.Default));
}
