/*
 * Binds a pair of min/max sliders, a sync check box, a reset button and an optional histogram to
 * an image's brightness range. Incoming range values are pushed into the sliders. Slider edits are
 * clamped one tick apart and sent back as a change request. A shared LockScope keeps the two
 * directions apart: slider writes made under the lock are filtered out of the outgoing path. Bind
 * returns one disposable that ends every subscription, including the histogram binding.
 */
using ControlExtensions;
using FileInterface;
using ImageInterface;
using ReactiveUtility;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using Unit = System.Reactive.Unit;

namespace RenderImage
{
    /// <summary>
    /// Interaction logic for BrightnessRangeControl.xaml
    /// </summary>
    public partial class BrightnessRangeControl
    {
        public BrightnessRangeControl()
        {
            InitializeComponent();
            this.SetAutomationId();
        }

        public IDisposable Bind(ImageCoreProperties imageCoreProperties,
                                ImageSummaryBindParameter imageSummaryBindParameter,
                                ImageFileViewProperties imageFileViewProperties,
                                bool showHistogram)
        {
            // The histogram control is collapsed when not shown, and BindHistogram below is called
            // only when showHistogram is true.
            HistogramDrawControl.Visibility = showHistogram.ToVisibleOrCollapse();

            var lockScope = new LockScope();
            var rangeProperty = imageCoreProperties.RenderImageProperty.RangeProperty;
            // Both sliders share the full default range and the same tick, so the clamp below can
            // use SliderMin.TickFrequency for either slider.
            SliderMin.Minimum = rangeProperty.DefaultRange.Min;
            SliderMin.Maximum = rangeProperty.DefaultRange.Max;
            SliderMin.TickFrequency = rangeProperty.Tick;
            SliderMax.Minimum = rangeProperty.DefaultRange.Min;
            SliderMax.Maximum = rangeProperty.DefaultRange.Max;
            SliderMax.TickFrequency = rangeProperty.Tick;

            return new CompositeDisposable
            {
                SliderMax.BindSliderAndButton(),
                SliderMin.BindSliderAndButton(),
                CheckBoxSynchronizeBrightnessRange.ToCheckable()
                              .BindCheckable(imageFileViewProperties.DisplaySettingProperty.SynchronizeBrightnessRangeProperty),
                rangeProperty.Range.ValueChangedAsObservable()
                          .SubscribeWithCatch(range =>
                          {
                              // Incoming range values are written under the lock, so the
                              // ValueChanged events they raise are dropped by the Where filter
                              // below and not sent back as a new request.
                              using (lockScope.CreateLockScope())
                              {
                                  SliderMin.Value = range.Min;
                                  SliderMax.Value = range.Max;
                              }
                          }),
                SliderMin.ValueChangedAsObservable().Select(_ => new Action(() =>
                                                        {
                                                            // Keeps min at least one tick below max; e.g. min
                                                            // 90, max 95, tick 10 gives min = Math.Min(90, 85) =
                                                            // 85.
                                                            SliderMin.Value = Math.Min(SliderMin.Value, SliderMax.Value - SliderMin.TickFrequency);
                                                        }))
                         .Merge(SliderMax.ValueChangedAsObservable().Select(_ => new Action(() =>
                                                                             {
                                                                                 // Keeps max at least one tick above min; e.g. max
                                                                                 // 50, min 45, tick 10 gives max = Math.Max(50, 55) =
                                                                                 // 55.
                                                                                 SliderMax.Value = Math.Max(SliderMax.Value, SliderMin.Value + SliderMin.TickFrequency);
                                                                             })))
                         .Where(_ => !lockScope.Lock)
                         .Select(action =>
                         {
                             // The clamp writes the slider again and raises another ValueChanged;
                             // running it under the lock lets the Where filter drop that nested
                             // event instead of clamping again.
                             using (lockScope.CreateLockScope())
                             {
                                 action.Invoke();
                             }
                             return Unit.Default;
                         })
                         .ThrottleWithCurrent(TimeSpan.FromMicroseconds(500))
                         .Subscribe(_ =>
                         {
                             // The request carries both current slider values after clamping,
                             // whichever slider moved.
                             var range = new Range<double>(SliderMin.Value, SliderMax.Value);
                             rangeProperty.SynchronizeRange.ChangeRequest(range);
                         }),
                ButtonResetToInitialValue.ClickAsObservable()
                                         .SubscribeWithCatch(_ =>
                                         {
                                             rangeProperty.SynchronizeRangeReset.ChangeRequest(Unit.Default);
                                         }),
                showHistogram ? BindHistogram(imageSummaryBindParameter) : Disposable.Empty
            };
        }

        private IDisposable BindHistogram(ImageSummaryBindParameter imageSummaryBindParameter)
        {
            var rangeDrawParameters = imageSummaryBindParameter.GetHistogramRangeDrawParameters();
            return new CompositeDisposable
            {
                new ImageFullRoiSelector().BindHistogram(imageSummaryBindParameter.HistogramProperty, rangeDrawParameters, HistogramDrawControl),
                rangeDrawParameters
            };
        }
    }
}
