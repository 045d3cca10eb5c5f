/*
 * Edits one region of a rendered image: its name, its rectangle, and whether it is a full region
 * or a single point. Bind puts the current values into the controls first and only then subscribes
 * to control events, so filling the controls does not write back. BindRoiEdit finds the region's
 * decider by key and ties each editor to it. The returned disposable tears down every subscription
 * at once.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using ControlExtensions;
using ImageInterface;
using ReactiveUtility;

namespace RenderImage;

public partial class RegionKindEditControl : UserControl
{
	public RegionKindEditControl()
	{
		InitializeComponent();
	}

	public IDisposable Bind(
		RegionKey regionKey,
		IReactiveProperty<RegionName> regionKindProperty,
		ImageCoreProperties imageCoreProperties)
	{
		TextBoxName.Text = regionKindProperty.Value.Name;
		return new CompositeDisposable(
			BindRoiEdit(
				regionKey,
				imageCoreProperties.RenderImageProperty.RegionsProperty,
				imageCoreProperties.RenderImageProperty.Size),
			TextBoxName.TextChangedAsObservable()
				.ToUnit()
				.SubscribeWithCatch(_ => { regionKindProperty.SetValue(new RegionName(TextBoxName.Text)); }));
	}

	private IDisposable BindRoiEdit(
		RegionKey regionKey,
		CompositeReactiveProperty<RegionKey, RegionDecider> rectProperty,
		OpenCvSharp.Size imageSize)
	{
		// The regions property is copied into a dictionary on each call. If the key is missing,
		// nothing is bound and disposing the result does nothing.
		if (!rectProperty.Value.ToDictionary(p => p.Key, p => p.Value).TryGetValue(regionKey, out var property))
			return Disposable.Empty;

		RadioButtonRegion.IsChecked = property.Value.RegionType is RegionTypeRoi;
		RadioButtonPoint.IsChecked = property.Value.RegionType is RegionTypePoint;
		// True when the type is not point-only. It drives the width and height rows, which a point
		// does not use.
		var visibleProperty = property.ToReadonlyReactiveProperty(r => !r.RegionType.IsOnlyPoint);

		// Editor values are doubles and are rounded to whole pixels, so 12.6 becomes 13. X and
		// width are limited to 0..image width, and Y and height to 0..image height.
		return new CompositeDisposable(
			NumericPlusMinusControlX
				.Bind(
					new ReactivePropertyWrapper<RegionDecider, double>(
						property,
						r => r.Roi.X,
						v => property.Value.ChangeRoi(property.Value.Roi.ChangeX((int)Math.Round(v)))),
					NumericalDecimalStyle.Zero,
					1,
					new Range<double>(0, imageSize.Width)),
			NumericPlusMinusControlY
				.Bind(
					new ReactivePropertyWrapper<RegionDecider, double>(
						property,
						r => r.Roi.Y,
						v => property.Value.ChangeRoi(property.Value.Roi.ChangeY((int)Math.Round(v)))),
					NumericalDecimalStyle.Zero,
					1,
					new Range<double>(0, imageSize.Height)),
			NumericPlusMinusControlWidth
				.Bind(
					new ReactivePropertyWrapper<RegionDecider, double>(
						property,
						r => r.Roi.Width,
						v => property.Value.ChangeRoi(property.Value.Roi.ChangeWidth((int)Math.Round(v)))),
					NumericalDecimalStyle.Zero,
					1,
					new Range<double>(0, imageSize.Width)),
			NumericPlusMinusControlHeight
				.Bind(
					new ReactivePropertyWrapper<RegionDecider, double>(
						property,
						r => r.Roi.Height,
						v => property.Value.ChangeRoi(property.Value.Roi.ChangeHeight((int)Math.Round(v)))),
					NumericalDecimalStyle.Zero,
					1,
					new Range<double>(0, imageSize.Height)),
			Observable.Merge(
				RadioButtonRegion.CheckedAsObservable(),
				RadioButtonPoint.CheckedAsObservable())
				.SubscribeWithCatch(_ =>
				{
					// Both buttons lead to the same check: the type is Roi if the region button is
					// checked, otherwise Point.
					property.SetValue(
						property.Value.ChangeType(
							RadioButtonRegion.GetChecked() ? new RegionTypeRoi() : new RegionTypePoint()));
				}),
			GridHeaderRowVisibleBinder.BindHeaderVisible(RowWidth, visibleProperty),
			GridHeaderRowVisibleBinder.BindHeaderVisible(RowHeight, visibleProperty),
			visibleProperty);
	}
}
