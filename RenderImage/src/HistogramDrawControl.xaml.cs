/*
 * A WPF user control that draws a histogram as one polyline per channel on a canvas, and shades
 * the canvas with three rectangles that mark the display range and its colors. Bind subscribes to
 * three observables: histogram values, display range and histogram colors. It returns one
 * CompositeDisposable holding all three subscriptions, so disposing it stops every update. Each
 * handler reads the canvas size at the moment it runs, so CanvasWidth and CanvasHeight should be
 * set before values arrive.
 */
using Chart;
using ControlExtensions;
using ImageInterface;
using ReactiveUtility;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ColorBrush = System.Windows.Media.Brush;

namespace RenderImage
{
    /// <summary>
    /// HistogramDrawControl.xaml の相互作用ロジック
    /// </summary>
    public partial class HistogramDrawControl : UserControl
    {
        public HistogramDrawControl()
        {
            InitializeComponent();
        }

        public double HistogramLineThickness { get; set; } = 1.0;

        public double CanvasWidth
        {
            get
            {
                return CanvasHistogram.Width;
            }
            set
            {
                CanvasHistogram.Width = value;
            }
        }

        public double CanvasHeight
        {
            get
            {
                return CanvasHistogram.Height;
            }
            set
            {
                CanvasHistogram.Height = value;
            }
        }

        /// <summary>
        /// The getter checks only the left rectangle, but the setter always applies the same
        /// visibility to all three rectangles.
        /// </summary>
        public bool ShowColorOverlay
        {
            get
            {
                return RectangleLeft.Visibility == Visibility.Visible;
            }
            set
            {
                var visibility = value.ToVisibleOrCollapse();
                RectangleLeft.Visibility = visibility;
                RectangleRight.Visibility = visibility;
                RectangleMiddle.Visibility = visibility;
            }
        }

        public IDisposable Bind(HistogramRangeDrawParameters histogramRangeDrawParameters, IReadonlyReactiveProperty<HistogramValues> histogramValuesProperty)
        {
            return new CompositeDisposable
            {
                histogramValuesProperty.ValueChangedAsObservable().SubscribeWithCatch(v =>
                {
                    var width = CanvasHistogram.Width;
                    var height = CanvasHistogram.Height;

                    var range = v.HistogramRange.GetRange();
                    var rangeLength = range.Max - range.Min;
                    // The largest count across all channels sets one shared y scale. With no step
                    // values it is 0, and the drawing loop below does not run.
                    var maxPixelCount = v.StepValues.Any() ? v.StepValues.SelectMany(a => a.Select(s => s.PixelCount)).Max() : 0;
                    TextBlockYMax.Text = maxPixelCount.ToCulturedString();
                    TextBlockXMin.Text = range.Min.DoubleTo8DigitString();
                    TextBlockXMax.Text = range.Max.DoubleTo8DigitString();

                    // The polylines are copied into an array first, because removing from Children
                    // while enumerating it would break the enumeration. Only polylines are
                    // removed; the rectangles and text blocks stay.
                    var lines = CanvasHistogram.Children.OfType<Polyline>().ToArray();
                    foreach (var line in lines)
                    {
                        CanvasHistogram.Children.Remove(line);
                    }

                    var lineColors = new[] { Colors.Red, Colors.Green, Colors.Blue, Colors.Black };
                    for (var i = 0; i < v.StepValues.Count; i++)
                    {
                        var values = v.StepValues[i];
                        // A single channel is drawn black. Otherwise channels 0 to 3 take red,
                        // green, blue and black in order.
                        var lineColor = (v.StepValues.Count == 1) ? lineColors.Last() : lineColors[i];
                        var newPolyLine = new Polyline
                        {
                            Stroke = new SolidColorBrush(lineColor),
                            StrokeThickness = HistogramLineThickness,
                            StrokeStartLineCap = PenLineCap.Flat,
                            StrokeEndLineCap = PenLineCap.Flat,
                        };
                        foreach (var value in values)
                        {
                            // For example, with range 0..255, width 256 and StepStart 127.5, x is
                            // 128. With height 100, PixelCount 50 and a maximum of 200, y is 100 -
                            // 25 = 75. The count is subtracted because canvas y grows downward.
                            var x = (value.StepStart - range.Min) / rangeLength * width;
                            var y = height - (double)value.PixelCount / maxPixelCount * height;
                            newPolyLine.Points.Add(new Point(x, y));
                        }

                        CanvasHistogram.Children.Add(newPolyLine);
                    }
                }),
                histogramRangeDrawParameters.DisplayRange.ValueChangedAsObservable().SubscribeWithCatch(displayRange =>
                {
                    var height = CanvasHistogram.Height;
                    RectangleLeft.Height = height;
                    RectangleRight.Height = height;
                    RectangleMiddle.Height = height;

                    // The histogram range is read from the property's current value, so the
                    // overlay is recomputed only when the display range changes.
                    var range = histogramValuesProperty.Value.HistogramRange.GetRange();
                    var width = CanvasHistogram.Width;

                    var rangeLength = range.Max - range.Min;
                    // A zero-length histogram range would divide by zero, so the middle rectangle
                    // covers the whole width and both side rectangles collapse.
                    if (rangeLength.Equals(0.0))
                    {
                        RectangleLeft.Width = 0.0;
                        RectangleRight.Width = 0.0;
                        Canvas.SetLeft(RectangleMiddle, 0.0);
                        RectangleMiddle.Width = width;
                        return;
                    }

                    // For example, with range 0..100, display 20..60 and width 200: the left width
                    // is 0.21*200 = 42, and the right rectangle starts at 0.59*200 = 118 with
                    // width 0.41*200 = 82. The middle rectangle is 80 wide at x 40. The extra 0.01
                    // makes the side rectangles overlap the middle by 2 units. The middle
                    // rectangle uses unclamped ratios, so it can reach past the canvas when the
                    // display range exceeds the histogram range.
                    var dispRangeMinRatioUnclamped = (displayRange.Min - range.Min) / rangeLength;
                    var dispRangeMinRatio = Math.Max(0.0, Math.Min(1.0, dispRangeMinRatioUnclamped));
                    var dispRangeMaxRatio = Math.Max(0.0, Math.Min(1.0, (range.Max - displayRange.Max) / rangeLength));
                    var dispRangeMaxPosUnclamped = (displayRange.Max - range.Min) / rangeLength;
                    var dispRangeMaxPosRatio = Math.Max(0.0, Math.Min(1.0, dispRangeMaxPosUnclamped));
                    RectangleLeft.Width = (dispRangeMinRatio + 0.01) * width;
                    RectangleRight.Width = (dispRangeMaxRatio + 0.01) * width;
                    Canvas.SetLeft(RectangleRight, (dispRangeMaxPosRatio - 0.01) * width);
                    RectangleMiddle.Width = Math.Max(0.0, dispRangeMaxPosUnclamped - dispRangeMinRatioUnclamped) * width;
                    Canvas.SetLeft(RectangleMiddle, dispRangeMinRatioUnclamped * width);
                }),
                histogramRangeDrawParameters.HistogramColors.ValueChangedAsObservable().SubscribeWithCatch(histogramColors =>
                {
                    // The middle rectangle shows the gradient, and the side rectangles take the
                    // solid minimum and maximum colors.
                    RectangleMiddle.Fill = histogramColors.GradientBrush;
                    RectangleLeft.Fill = new SolidColorBrush(histogramColors.ColorMin);
                    RectangleRight.Fill = new SolidColorBrush(histogramColors.ColorMax);
                })
            };
        }
    }
}
