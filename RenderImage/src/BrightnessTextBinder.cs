/*
 * Shows per-pixel value text on a canvas for the pixels of the current ROI, and lets the user copy
 * those values as tab-separated text. Any change of ROI, control image position or the show-text
 * setting recomputes the target rectangle. GetTargetRoi yields an empty rectangle unless text is
 * enabled and each image pixel is drawn at least 60 wide and high. The rectangle is expanded to
 * pixel points, each given a reused PixelValueControl and a new PixelValueTextScope held in
 * pointTextCache. Display image updates only refresh the cached scopes.
 */
using ControlExtensions;
using FileInterface;
using ImageInterface;
using ReactiveUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Reactive;
using System.Windows.Reactive;
using OpenCvSharp;
using Point = OpenCvSharp.Point;
using Rect = OpenCvSharp.Rect;
using Unit = System.Reactive.Unit;

namespace RenderImage
{
    public static partial class BrightnessTextBinder
    {
        public static IDisposable BindBrightnessText(DisplayImageProperty imageProperty,
                                                     ImageDisplaySettingProperty displaySettingProperty,
                                                     ImageRoiProperty roiProperty,
                                                     IReadonlyReactiveProperty<ControlImagePosition> controlImagePositionProperty,
                                                     FrameworkElement contextMenuControl,
                                                     MenuItem copyTextMenu,
                                                     MenuItem showTextMenu,
                                                     Canvas canvas)
        {
            // pointTextCache holds the scopes for the points shown now and is rebuilt on each ROI
            // change; controlCache only grows, and its controls are reused by index across
            // rebuilds.
            var pointTextCache = new List<PixelValueTextScope>();
            var controlCache = new List<PixelValueControl>();
            return new CompositeDisposable
            {
                contextMenuControl.ContextMenuOpeningAsObservable()
                                  .SubscribeWithCatch(_ =>
                                  {
                                      // Copy is enabled only while at least one pixel value is
                                      // shown.
                                      copyTextMenu.IsEnabled = pointTextCache.Any();
                                  }),
                showTextMenu.ToCheckable().BindCheckable(displaySettingProperty.ShowBrightnessTextProperty),
                copyTextMenu.ClickAsObservable()
                            .SubscribeWithCatch(_ =>
                            {
                                Clipboard.SetText(CreateCopyText(pointTextCache));
                            }),
                roiProperty.RoiProperty.ValueChangedAsObservable()
                            .ToUnit()
                            .Merge(controlImagePositionProperty.ValueChangedAsObservable()
                                                   .ToUnit())
                            .Merge(displaySettingProperty.ShowBrightnessTextProperty
                                                  .ValueChangedAsObservable()
                                                  .ToUnit())
                            .Select(_ => new RoiAndControlImagePosition(GetTargetRoi(displaySettingProperty, roiProperty, controlImagePositionProperty), controlImagePositionProperty.Value))
                            .DistinctUntilChanged()
                            .Select(roiAndControlImagePosition =>
                            {
                                var roi = roiAndControlImagePosition.Roi;
                                // A zero-size rectangle, including the one GetTargetRoi returns
                                // when text is off, yields no points, so the subscriber below
                                // disposes every shown scope and adds none.
                                if (roi.Width == 0 || roi.Height == 0)
                                {
                                    return new Point[0];
                                }

                                // Right and Bottom are exclusive, so x runs Left..Right-1 in the
                                // outer loop and y runs Top..Bottom-1; e.g. a 2x2 ROI at (2,3)
                                // gives (2,3), (2,4), (3,3), (3,4).
                                return Enumerable.Range(roi.Left, roi.Right - roi.Left)
                                                 .SelectMany(x => Enumerable.Range(roi.Top, roi.Bottom - roi.Top).Select(y => new Point(x, y)))
                                                 .ToArray();
                            })
                            .SubscribeWithCatch(points =>
                            {
                                var cacheCount = controlCache.Count;
                                // Adds exactly the missing controls; e.g. 4 cached controls and 9
                                // points adds 5, so controlCache[i] exists for every point index
                                // below.
                                if (cacheCount < points.Length)
                                {
                                    for (var i = 0; i < points.Length - cacheCount; i++)
                                    {
                                        controlCache.Add(new PixelValueControl());
                                    }
                                }

                                // Every old scope is disposed before the list is cleared, since
                                // the new scopes reuse the same controls by index.
                                foreach (var pixelValueTextScope in pointTextCache)
                                {
                                    pixelValueTextScope.Dispose();
                                }

                                pointTextCache.Clear();
                                var controlImagePosition = controlImagePositionProperty.Value;
                                for (var i = 0; i < points.Length; i++)
                                {
                                    // Position and text are both set for each point from the
                                    // current image and the control position read once above.
                                    ImageTextAndColorSetter.UpdateTextAndPosition(controlCache[i], points[i], controlImagePosition, imageProperty.GetCurrentImage());
                                    pointTextCache.Add(new PixelValueTextScope(points[i], controlCache[i], canvas));
                                }
                            }),
                imageProperty.DisplayImageUpdatedAsObservable()
                             .SubscribeWithCatch(_ =>
                             {
                                 // A new display image keeps the same points and controls and only
                                 // refreshes each cached control's text and color.
                                 foreach (var cachedPoint in pointTextCache)
                                 {
                                     ImageTextAndColorSetter.SetTextAndColor(cachedPoint.PixelValueControl, cachedPoint.Point, imageProperty.GetCurrentImage());
                                 }
                             }),
                Disposable.Create(() =>
                {
                    // Wrapping the list in a CompositeDisposable disposes every scope still in
                    // pointTextCache when the binding ends.
                    new CompositeDisposable(pointTextCache).Dispose();
                })
            };
        }

        private static Rect GetTargetRoi(ImageDisplaySettingProperty displaySettingProperty, ImageRoiProperty roiProperty, IReadonlyReactiveProperty<ControlImagePosition> controlImagePositionProperty)
        {
            // Returns the empty rectangle when brightness text is off, so no points are produced.
            if (!displaySettingProperty.ShowBrightnessTextProperty.Value)
            {
                return new Rect(0, 0, 0, 0);
            }

            var roi = roiProperty.RoiProperty.Value;
            var pointSizeInControl = controlImagePositionProperty.Value.PointSizeInControl;
            // Text is shown only when one image pixel takes at least 60 by 60 in the control; the
            // negated comparisons also treat a NaN size as too small.
            if (!(pointSizeInControl.Width >= 60) || !(pointSizeInControl.Height >= 60))
            {
                return new Rect(0, 0, 0, 0);
            }

            return roi;
        }

        private static string CreateCopyText(IEnumerable<PixelValueTextScope> pointTextCache)
        {
            // Builds one block per image row, with rows ordered by Y and pixels within a row by X;
            // each control's text is split into lines, and line i of every pixel in the row is
            // joined with tabs. E.g. texts with lines R, G and with line V in one row give R tab
            // V, then G tab, with the missing line becoming an empty cell.
            return string.Join(Environment.NewLine, pointTextCache
                                                    .GroupBy(t => t.Point.Y)
                                                    .OrderBy(g => g.Key)
                                                    .Select(g =>
                                                    {
                                                        var allTexts = g.OrderBy(g => g.Point.X)
                                                                        .Select(g => g.PixelValueControl.ValueText.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                                                                        .ToArray();
                                                        // maxCount is the longest pixel text in the row, so
                                                        // every line index of every pixel is emitted; empty
                                                        // lines were already dropped by the split.
                                                        var maxCount = allTexts.Max(s => s.Length);
                                                        return string.Join(Environment.NewLine, Enumerable.Range(0, maxCount)
                                                                                                          .Select(i => string.Join("\t", allTexts.Select(texts => texts.Length > i ? texts[i] : ""))));
                                                    })
                                                    .ToList());
        }

        private partial class RoiAndControlImagePosition
        {
            private readonly Rect _roi;
            private readonly ControlImagePosition _controlImagePosition;

            public RoiAndControlImagePosition(Rect roi, ControlImagePosition controlImagePosition)
            {
                _roi = roi;
                _controlImagePosition = controlImagePosition;
            }

            public Rect Roi
            {
                get { return _roi; }
            }

            public ControlImagePosition ControlImagePosition
            {
                get { return _controlImagePosition; }
            }

            /// <summary>
            /// Equality compares the ROI rectangle by value and the control image position with
            /// Equals; DistinctUntilChanged above uses it to skip rebuilding when neither changed.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj))
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                if (obj.GetType() != GetType())
                {
                    return false;
                }

                return Equals((RoiAndControlImagePosition)obj);
            }

            protected bool Equals(RoiAndControlImagePosition other)
            {
                return _roi == other._roi && Equals(_controlImagePosition, other._controlImagePosition);
            }

            public override int GetHashCode()
            {
                return HashCode.Combine(_roi, _controlImagePosition);
            }
        }
    }
}
