/*
 * Keeps the scaling mode property in sync with two checkable context menu items, one for
 * nearest-neighbor and one for linear. Each value change is applied to the image control as its
 * WPF BitmapScalingMode render option, which sets how the bitmap is resampled when it is scaled.
 */
using FileInterface;
using ReactiveUtility;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ControlExtensions;
using Image = System.Windows.Controls.Image;
using MenuItem = System.Windows.Controls.MenuItem;

namespace RenderImage;

public static class ScalingModeBinder
{
	public static IDisposable BindScalingMode(
		IReactiveProperty<IScalingModeSelector> scalingModeProperty,
		MenuItem contextMenuScalingNearestNeighbor, MenuItem contextMenuScalingLinear, Image imageControl)
	{
		return new CompositeDisposable(
			scalingModeProperty.BindCheckableMenuItems((
					contextMenuScalingNearestNeighbor,
					new ScalingModeSelectorNearestNeighbor()),
				(
					contextMenuScalingLinear,
					new ScalingModeSelectorLinear())),
			scalingModeProperty
				.ValueChangedAsObservable()
				.SubscribeWithCatch(v =>
				{
					imageControl.SetValue(System.Windows.Media.RenderOptions.BitmapScalingModeProperty,
						v.BitmapScalingMode);
				})
		);
	}
}
