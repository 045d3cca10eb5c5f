/*
 * Shows and edits the colour-map settings for the selected image's difference view: a range
 * slider, a blending slider, a gradation checkbox, a reset button, a synchronize checkbox and an
 * optional histogram. Bind passes DifferenceImagePropertyBinder a callback that wires all the
 * controls, so the wiring is rebuilt whenever the difference property changes. Values flow both
 * ways. Model changes are pushed into the controls inside a lock scope. Control changes are
 * merged, gathered into one ImageFileDifferenceSetting and sent through SynchronizeCommand.
 */
using ControlExtensions;
using ImageInterface;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using FileInterface;
using ReactiveUtility;
using static ControlExtensions.SliderAndTextBoxBinder;

namespace RenderImage;


public partial class DifferenceColorMapControl 
{
    public DifferenceColorMapControl() {
        InitializeComponent();
        this.SetAutomationId();
    }

    public IDisposable Bind(
        ImageCoreProperties selectedImage,
        ImageCoreProperties[] allImages,
        ImageFileViewProperties imageFileViewProperties,
        bool showHistogram) {

        // Collapsing the histogram here matches the later choice to skip BindHistogram when
        // showHistogram is false.
        HistogramDrawControl.Visibility = showHistogram.ToVisibleOrCollapse();

        return DifferenceImagePropertyBinder.Bind(selectedImage.DisplayImageProperty.DifferenceImageProperty, 
            differenceImageProperty => {
                var viewProperty = differenceImageProperty.ViewProperty;

                SliderRange.Minimum = 0;
                // The range slider spans the largest DifferenceRangeMax across all images, with an
                // image that has no difference property counting as 0. For example, maxima 50 and
                // 120 plus one null give 120. allImages must not be empty, since Max over an empty
                // sequence throws.
                SliderRange.Maximum = allImages.Max(i => i.DisplayImageProperty.DifferenceImageProperty.Value?.ViewProperty.DifferenceRangeMax ?? 0);

                SliderRange.TickFrequency = viewProperty.DifferenceRangeTick;

                // The blending slider works in whole percent from 0 to 100. Its text box shows a
                // percent string, and its parser drops a trailing '%' before reading the number.
                SliderBlending.Minimum = 0;
                SliderBlending.Maximum = 100;
                SliderBlending.TickFrequency = 1;
                // This one lock is shared by the three model-to-control subscriptions and the
                // control-change pipeline.
                var lockScope = new LockScope();
                return new CompositeDisposable(
                    SliderBlending.BindSliderAndButton(
                        d => Percent.FromPercent(d).PercentString, 
                        s => GetDoubleIfPossible(s.TrimEnd('%'))),
                    SliderRange.BindSliderAndButton(),

                    viewProperty.DifferenceRangeProperty.ValueChangedAsObservable().SubscribeWithCatch(v => {
                        // Setting the slider inside the lock scope lets the Where filter below
                        // drop the resulting ValueChanged event, so a model update is not sent
                        // back as a change request.
                        using ( lockScope.CreateLockScope() ) {
                            SliderRange.Value = v;
                        }
                    }),
                    viewProperty.BlendingRatioProperty.ValueChangedAsObservable().SubscribeWithCatch(v => {
                        using (lockScope.CreateLockScope() ) {
                            SliderBlending.Value = v.Ratio.PercentValue;
                        }
                    }),
                    viewProperty.ColorGradation.ValueChangedAsObservable().SubscribeWithCatch(v => {
                        using (lockScope.CreateLockScope() ) {
                            // Only a ColorGradationCreator checks the box; any other creator
                            // clears it.
                            CheckBoxGradation.IsChecked = v is ColorGradationCreator;
                        }
                    }),
                    SliderRange.ValueChangedAsObservable().ToUnit()
                        .Merge( SliderBlending.ValueChangedAsObservable().ToUnit() )
                        .Merge(CheckBoxGradation.CheckChangedAsObservable().ToUnit())
                        .Where(_ => !lockScope.Lock)
                        .ThrottleWithCurrent(TimeSpan.FromMicroseconds(500))
                        .SubscribeWithCatch(_ => {
                        
                            // Every change, to any of the three controls, rebuilds the full
                            // setting from the current state of all of them.
                            var range = SliderRange.Value;

                            var ratio = new BlendingRatio(Percent.FromPercent(SliderBlending.Value));

                            IColorGradationCreator creator;
                            // A checked box selects the gradation creator; an unchecked box
                            // selects the single-colour creator.
                            if (CheckBoxGradation.GetChecked()) {
                                creator = new ColorGradationCreator();
                            } else {
                                creator = new ColorSingleColorCreator();
                            }
                            
                            var setting = new ImageFileDifferenceSetting(range, ratio, creator);
                            viewProperty.SynchronizeCommand.ChangeRequest(setting);
                        }),

                    ButtonResetToInitialValue.ClickAsObservable().SubscribeWithCatch(_ => 
                        viewProperty.SynchronizeCommand.ChangeRequest(ImageFileDifferenceSetting.Default)
                    ),

                    CheckBoxSynchronize.ToCheckable().BindCheckable(imageFileViewProperties.DisplaySettingProperty.SynchronizeColorMapProperty),
                    showHistogram ? BindHistogram(selectedImage.RenderImageProperty, differenceImageProperty) : Disposable.Empty
                );
            });
    }

    /// <summary>
    /// Bundles the histogram binding with rangeDrawParameters, so disposing the result also
    /// disposes the draw parameters created here.
    /// </summary>
    private IDisposable BindHistogram(RenderImageProperty renderImageProperty, DifferenceImageProperty differenceImageProperty) {
        var parameter = ImageSummaryBindParameter.CreateDifference(differenceImageProperty, renderImageProperty);
        var rangeDrawParameters = parameter.GetHistogramRangeDrawParameters();
        return new CompositeDisposable(
            ImageInformationBinder.BindHistogram(new ImageFullRoiSelector(), parameter.HistogramProperty, rangeDrawParameters, HistogramDrawControl),
            rangeDrawParameters
        );
    }

}
