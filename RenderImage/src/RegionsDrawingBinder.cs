/*
 * Draws each known image region on a canvas as a shape the user can drag, and keeps that shape and
 * the region's ROI in step both ways. Whenever the regions value changes, the region-kind
 * dictionary is read once, and each region with a matching key gets its own set of subscriptions.
 * An editable ROI property copies the region's ROI and writes user edits back through ChangeRoi.
 * For each region kind a shape is built, added to the canvas and redrawn on ROI changes or image
 * control resizes. The kind's disposable removes the shape from the canvas again.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using FileInterface;
using ImageInterface;
using OpenCvSharp;
using ReactiveUtility;
using ControlExtensions;
using Point = System.Windows.Point;
using Rect = OpenCvSharp.Rect;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace RenderImage
{
	public static class RegionsDrawingBinder
	{
		public static IDisposable BindRegionsDrawing(RenderImageProperty renderImageProperty, ImageRegionsProperty imageRegionsProperty, IObservable<Unit> imageControlSizeChangedAsObservable, Canvas canvas)
		{
			// サイズ変更の監視をすると、適用前にBindが走り、即時のExceptionになる
			var size = renderImageProperty.Size;
			// Only changes to the regions list trigger a rebuild; everything built for one value
			// is gathered into the single disposable returned to BindFromObservable.
			return renderImageProperty.RegionsProperty
				.ValueChangedAsObservable()
				.BindFromObservable(regions =>
				{
					// Snapshot of the region kinds taken at the moment the regions change; regions
					// whose key is missing from it are skipped and never drawn.
					var regionKinds = imageRegionsProperty.RegionDictionaryProperty.Value
						.ToDictionary(p => p.Key, p => p.Value);

					return new CompositeDisposable(regions
						.Where(r => regionKinds.ContainsKey(r.Key))
						.Select(r => new RegionRenderingProperties(r.Key, regionKinds[r.Key], r.Value))
						.ToArray()
						.Select(r =>
						{
							// Region type and ROI are each exposed as a read-only property so
							// shape rebuilding and redrawing can react to them separately.
							var regionKindReadonlyProperty = r.RegionDecider.ToReadonlyReactiveProperty(d => d.RegionType);
							var roiReadonlyProperty = r.RegionDecider.ToReadonlyReactiveProperty(d => d.Roi);
							// Working copy of the ROI that the mouse drag writes to, seeded with
							// the current ROI so the first drag starts from the real position.
							var editRoiProperty = new ReactiveProperty<Rect>(roiReadonlyProperty.Value);
							return new CompositeDisposable(
								editRoiProperty
									.ValueChangedAsObservable()
									.DistinctUntilChanged()
									.SubscribeWithCatch(v =>
									{
										// A drag edit becomes a new region value via ChangeRoi;
										// the resulting ROI change flows back into
										// editRoiProperty, and DistinctUntilChanged keeps that
										// echo from looping.
										r.RegionDecider.SetValue(r.RegionDecider.Value.ChangeRoi(v));
									}),
								roiReadonlyProperty
									.ValueChangedAsObservable()
									.DistinctUntilChanged()
									.SubscribeWithCatch(v =>
									{
										// External ROI changes are copied into the working copy so
										// the next drag starts from the up-to-date rectangle.
										editRoiProperty.SetValue(v);
									}),
								regionKindReadonlyProperty
									.ValueChangedAsObservable()
									.DistinctUntilChanged()
									.BindFromObservable(regionKind =>
									{
										// The shape is repositioned whenever the ROI changes or
										// the image control is resized, since both alter where the
										// region lands in canvas coordinates.
										var observable = Observable.Merge(
											roiReadonlyProperty.ValueChangedAsObservable().DistinctUntilChanged().ToUnit(),
											imageControlSizeChangedAsObservable);

										// Point-only kinds are drawn as a crosshair marker, every
										// other kind as a plain rectangle outline.
										IRegionShapeFactory factory = regionKind.IsOnlyPoint
											? new RegionShapePointFactory()
											: new RegionShapeRectangleFactory();
										var regionShape = factory.CreateShape(Brushes.SkyBlue, 2d);
										var shape = regionShape.Shape;
										// Each region kind change adds a new shape here; the
										// matching Disposable.Create below removes it again, so
										// only one shape per region stays on the canvas.
										canvas.Children.Add(shape);

										// Groups the redraw, the mouse drag binding (which edits
										// editRoiProperty using the captured image size and
										// current canvas size), the visibility toggle and shape
										// removal, so all are released together.
										return new CompositeDisposable(
											observable.SubscribeWithCatch(_ => {
												// Built on every redraw so the current canvas Width
												// and Height are used, while the image size stays
												// the value captured at bind time.
												var controllerSizeConverter = new ImageCanvasSizeConverter(size, canvas.Width, canvas.Height);
												var tempRect = regionKind.GetRect(roiReadonlyProperty.Value);
												// Width and height are scaled with the same X and Y
												// converters as the position, so the shape keeps the
												// region's proportions on the canvas.
												regionShape.SetRoi(controllerSizeConverter.GetCanvasX(tempRect.Left), controllerSizeConverter.GetCanvasY(tempRect.Top), controllerSizeConverter.GetCanvasX(tempRect.Width), controllerSizeConverter.GetCanvasY(tempRect.Height));
											}),
											shape.BindMouseDrag(canvas, new RectangleActionGetter(editRoiProperty, () => new(size, canvas.Width, canvas.Height), size, regionKind)),
											imageRegionsProperty.ShowInImage.ValueChangedAsObservable().SubscribeWithCatch(showInImage =>
											{
												// Follows the show-in-image setting for every region
												// shape.
												shape.Visibility = showInImage.ToVisibleOrHidden();
											}),
											Disposable.Create(() =>
											{
												canvas.Children.Remove(shape);
											})
											);
									}),
								editRoiProperty,
								regionKindReadonlyProperty,
								roiReadonlyProperty
								);
						}));
				});
		}

		/// <summary>
		/// Lets the binder pick how a region looks without knowing the concrete WPF shape.
		/// </summary>
		private interface IRegionShapeFactory
		{
			IRegionShape CreateShape(Brush stroke, double strokeThickness);
		}

		/// <summary>
		/// Couples a WPF shape with the logic that places it from a canvas-space rectangle.
		/// </summary>
		private interface IRegionShape
		{
			Shape Shape { get; }
			void SetRoi(double x, double y, double width, double height);
		}

		private class RegionShapeRectangleFactory : IRegionShapeFactory
		{
			public IRegionShape CreateShape(Brush stroke, double strokeThickness)
			{
				// A transparent fill, unlike no fill, makes the rectangle's interior hit-testable
				// in WPF, so the region can be dragged from anywhere inside it.
				var rect = new Rectangle
				{
					Fill = Brushes.Transparent,
					Stroke = stroke,
					StrokeThickness = strokeThickness
				};
				return new RegionShapeRectangle(rect);
			}
			
			private class RegionShapeRectangle : IRegionShape
			{
				private readonly Rectangle _rectangle;

				public RegionShapeRectangle(Rectangle rectangle)
				{
					_rectangle = rectangle;
				}
				
				public Shape Shape => _rectangle;
				
				public void SetRoi(double x, double y, double width, double height)
				{
					// Position goes through the Canvas attached properties because the shape is a
					// child of a Canvas.
					_rectangle.SetValue(Canvas.LeftProperty, x);
					_rectangle.SetValue(Canvas.TopProperty, y);
					_rectangle.Width = width;
					_rectangle.Height = height;
				}
			}
		}
		
		private class RegionShapePointFactory : IRegionShapeFactory
		{
			public IRegionShape CreateShape(Brush stroke, double strokeThickness)
			{
				// The crosshair is two 60-unit lines crossed at the origin, plus a rectangle that
				// is later sized to the region, all centred on the origin.
				var geometryGroup = new GeometryGroup();
				var horizontalLineGeometry = new LineGeometry(new Point(-30, 0), new Point(30, 0));
				var verticalLineGeometry = new LineGeometry(new Point(0, -30), new Point(0, 30));
				var rectangleGeometry = new RectangleGeometry();
				geometryGroup.Children.Add(horizontalLineGeometry);
				geometryGroup.Children.Add(verticalLineGeometry);
				geometryGroup.Children.Add(rectangleGeometry);
				var path = new System.Windows.Shapes.Path
				{
					Data = geometryGroup,
					Stroke = stroke,
					StrokeThickness = strokeThickness
				};
				return new RegionShapePoint(path, geometryGroup, rectangleGeometry, horizontalLineGeometry, verticalLineGeometry);
			}
			
			private class RegionShapePoint : IRegionShape
			{
				private readonly System.Windows.Shapes.Path _path;
				private readonly GeometryGroup _geometryGroup;
				private readonly RectangleGeometry _rectangleGeometry;
				private readonly LineGeometry[] _lineGeometries;

				public RegionShapePoint(System.Windows.Shapes.Path path, GeometryGroup geometryGroup, RectangleGeometry rectangleGeometry, params LineGeometry[] lineGeometries)
				{
					_path = path;
					_geometryGroup = geometryGroup;
					_rectangleGeometry = rectangleGeometry;
					_lineGeometries = lineGeometries;
				}
				
				public Shape Shape => _path;
				
				public void SetRoi(double x, double y, double width, double height)
				{
					// The path's origin is put at the ROI centre, and the geometry is laid out
					// around that origin; e.g. x=100, y=50, width=8, height=6 places the path at
					// (104, 53).
					_path.SetValue(Canvas.LeftProperty, x + width / 2);
					_path.SetValue(Canvas.TopProperty, y + height / 2);

					// 領域が大きい時は各直線を非表示にする
					if (!(width <= 10 && height <= 10))
					{
						foreach (var lineGeometry in _lineGeometries)
						{
							// SetRoi runs on every redraw, so the Contains checks keep repeated
							// adds and removes from duplicating or failing.
							if (_geometryGroup.Children.Contains(lineGeometry))
							{
								_geometryGroup.Children.Remove(lineGeometry);
							}
						}
					}
					else
					{
						foreach (var lineGeometry in _lineGeometries)
						{
							if (!_geometryGroup.Children.Contains(lineGeometry))
							{
								_geometryGroup.Children.Add(lineGeometry);
							}
						}
					}
					// Centred on the origin; for width 8 and height 6 this becomes (-4, -3, 8, 6).
					_rectangleGeometry.Rect = new System.Windows.Rect(-width / 2, -height / 2, width, height);
				}
			}
		}
	}
}
