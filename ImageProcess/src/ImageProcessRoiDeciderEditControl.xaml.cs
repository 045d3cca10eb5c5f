/*
 * Provides the editor for a region-of-interest setting: a combo box picks one of four ways to
 * describe the region, as pixel or ratio values and as left-top-width-height or
 * left-top-right-bottom, and four numeric fields edit its values. Bind fills the combo box and
 * selects the current form. It then rebuilds the labels and numeric bindings once at bind time and
 * again on every selection change. When the form changes, GetNewRoiDecider converts the current
 * region through its pixel rectangle, so the same area is kept in the new form. The caller
 * disposes the returned handle to end the binding.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls.Primitives.Reactive;
using ControlExtensions;
using OpenCvSharp;
using ReactiveUtility;

namespace ImageProcess
{
    public partial class ImageProcessRoiDeciderEditControl
    {
        public ImageProcessRoiDeciderEditControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the editor to the property; imageSize is needed to convert between pixel and ratio
        /// forms. The returned disposable owns the outer subscription.
        /// </summary>
        public IDisposable Bind(IReactiveProperty<IImageProcessParameterRoiDecider> property, Size imageSize)
        {
            // These zero-valued instances only serve as templates. Their types set the combo box
            // order and are passed to GetNewRoiDecider to pick the target form; their values are
            // never used.
            var selectableRoiDeciders = new IImageProcessParameterRoiDecider[]
            {
                new ImageProcessParameterRoiDeciderLTWHRatio(0, 0, 0, 0),
                new ImageProcessParameterRoiDeciderLTRBRatio(0, 0, 0, 0),
                new ImageProcessParameterRoiDeciderLTWH(0, 0, 0, 0),
                new ImageProcessParameterRoiDeciderLTRB(0, 0, 0, 0),
            };

            ComboBoxRoiDecider.Items.Clear();
            foreach (var v in selectableRoiDeciders)
            {
                ComboBoxRoiDecider.Items.Add(v.GetDisplayName());
            }

            // The current type is selected before the selection is observed, so only the user's
            // choice of another type converts the value. The Observable.Return branch emits null
            // once at bind time, so the current value is shown without being overwritten.
            ComboBoxRoiDecider.SelectedIndex = selectableRoiDeciders.Select(v => v.GetType()).ToList().IndexOf(property.Value.GetType());
            return Observable
                .Merge(
                    ComboBoxRoiDecider
                        .SelectionChangedAsObservable()
                        .Select(_ => GetNewRoiDecider(property.Value, imageSize, selectableRoiDeciders[ComboBoxRoiDecider.SelectedIndex])),
                    Observable.Return(default(IImageProcessParameterRoiDecider)))
                .BindFromObservable(newValue =>
                {
                    // A null value comes from the bind-time Observable.Return. In that case the
                    // property is kept as it is and only the fields are rebuilt.
                    if (newValue != null)
                    {
                        property.SetValue(newValue);
                    }

                    var value = property.Value;
                    // The two flags split the four forms: pixel versus ratio, and width-height
                    // versus right-bottom. Labels, step, range and number style each follow one of
                    // them.
                    var isPixel = value is ImageProcessParameterRoiDeciderLTWH or ImageProcessParameterRoiDeciderLTRB;
                    var isWidthHeight = value is ImageProcessParameterRoiDeciderLTWH or ImageProcessParameterRoiDeciderLTWHRatio;
                    TextBlock0.Text = isWidthHeight ? ImageDebuggerResource.Properties.Resources.Text_X : ImageDebuggerResource.Properties.Resources.Text_Left;
                    TextBlock1.Text = isWidthHeight ? ImageDebuggerResource.Properties.Resources.Text_Y : ImageDebuggerResource.Properties.Resources.Text_Top;
                    TextBlock2.Text = isWidthHeight ? ImageDebuggerResource.Properties.Resources.Text_SizeWidth : ImageDebuggerResource.Properties.Resources.Text_Right;
                    TextBlock3.Text = isWidthHeight ? ImageDebuggerResource.Properties.Resources.Text_SizeHeight : ImageDebuggerResource.Properties.Resources.Text_Bottom;

                    // Pixel forms step by 1, show integers and allow 0 up to int.MaxValue. Ratio
                    // forms step by 0.01 within 0 to 1.
                    var smallChange = isPixel ? 1 : 0.01;
                    var valueRange = isPixel ? new Range<double>(0, int.MaxValue) : new Range<double>(0, 1);
                    var style = isPixel ? (INumericalValueStyle)new NumericalDecimalStyle(0) : new NumericalDoubleStyle();
                    var parameters = value.GetParameters();
                    // Each parameter is copied into its own property, so edits go to these copies
                    // rather than to the decider. The copies are disposed with the returned
                    // composite.
                    var valueProperties = new DisposableList<ReactiveProperty<double>>(parameters.Select(v => new ReactiveProperty<double>(v)));

                    // Edits in the numeric fields write back through the setter but never rebuild
                    // these bindings, because the outer stream fires only on a selection change or
                    // once at bind time.
                    return new CompositeDisposable(
                        NumericPlusMinusControl0.Bind(valueProperties.Values[0], style, smallChange, valueRange),
                        NumericPlusMinusControl1.Bind(valueProperties.Values[1], style, smallChange, valueRange),
                        NumericPlusMinusControl2.Bind(valueProperties.Values[2], style, smallChange, valueRange),
                        NumericPlusMinusControl3.Bind(valueProperties.Values[3], style, smallChange, valueRange),

                        Observable.Merge(valueProperties.Values.Select(v => v.ValueChangedAsObservable()))
                            .SubscribeWithCatch(_ => property.SetValue(value.FromValue(valueProperties.Values.Select(v => v.Value).ToArray()))),
                        valueProperties);
                });
        }

        /// <summary>
        /// Converts any decider into the target form by first resolving it to a pixel rectangle.
        /// Example on a 640x480 image with rect X 64, Y 48, W 320, H 240: the LTRB ratio form gives
        /// 0.1, 0.1, 0.6, 0.6, and the LTWH ratio form gives 0.1, 0.1, 0.5, 0.5.
        /// </summary>
        private IImageProcessParameterRoiDecider GetNewRoiDecider(IImageProcessParameterRoiDecider previous, Size imageSize, IImageProcessParameterRoiDecider newType)
        {
            var previousRect = previous.GetRoi(imageSize);
            if (newType is ImageProcessParameterRoiDeciderLTRBRatio)
            {
                // Right and Bottom are the far edges of the rectangle, X+Width and Y+Height,
                // divided by the image size.
                return new ImageProcessParameterRoiDeciderLTRBRatio(
                    (double)previousRect.Left / imageSize.Width,
                    (double)previousRect.Top / imageSize.Height,
                    (double)previousRect.Right / imageSize.Width,
                    (double)previousRect.Bottom / imageSize.Height);
            }

            if (newType is ImageProcessParameterRoiDeciderLTWHRatio)
            {
                return new ImageProcessParameterRoiDeciderLTWHRatio(
                    (double)previousRect.Left / imageSize.Width,
                    (double)previousRect.Top / imageSize.Height,
                    (double)previousRect.Width / imageSize.Width,
                    (double)previousRect.Height / imageSize.Height);
            }

            if (newType is ImageProcessParameterRoiDeciderLTRB)
            {
                return new ImageProcessParameterRoiDeciderLTRB(
                    previousRect.Left,
                    previousRect.Top,
                    previousRect.Right,
                    previousRect.Bottom);
            }

            if (newType is ImageProcessParameterRoiDeciderLTWH)
            {
                return new ImageProcessParameterRoiDeciderLTWH(
                    previousRect.Left,
                    previousRect.Top,
                    previousRect.Width,
                    previousRect.Height);
            }

            // A type outside the four handled forms ends here.
            throw new System.NotSupportedException();
        }
    }
}
