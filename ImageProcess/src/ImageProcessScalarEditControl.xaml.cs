/*
 * Edits a scalar of one, three or four channels. A combo box sets the channel count, and up to
 * four text boxes hold the values. One subscription pushes each new setting into the controls. A
 * second one reads the controls back when the channel selection changes, a box loses focus or
 * Return is pressed. A shared lock scope stops the writes made by the first subscription from
 * being read back as user edits.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Input;
using System.Windows.Reactive;
using ControlExtensions;
using ReactiveUtility;
using Key = System.Windows.Input.Key;

namespace ImageProcess
{
    public partial class ImageProcessScalarEditControl
    {
        public ImageProcessScalarEditControl()
        {
            InitializeComponent();
        }

        public IDisposable Bind(IReactiveProperty<ImageProcessScalarSetting> setting)
        {
            // The combo box index maps to these counts, so the setting's Channels must be 1, 3 or
            // 4 to be selected.
            var channelOptions = new[] { 1, 3, 4 };
            foreach (var i in channelOptions)
            {
                ComboBoxChannels.Items.Add($"{i}CH");
            }

            var allTextBox = new[] { TextBoxR, TextBoxG, TextBoxB, TextBoxA };
            var allTextBlock = new[] { TextBlockR, TextBlockG, TextBlockB, TextBlockA };
            var allColumns = new[] { ColumnTextBox0, ColumnTextBox1, ColumnTextBox2, ColumnTextBox3 };

            var lockScope = new LockScope();
            return new CompositeDisposable(
                setting.ValueChangedAsObservable().SubscribeWithCatch(v =>
                {
                    using (lockScope.CreateLockScope())
                    {
                        var channel = v.Channels;
                        ComboBoxChannels.SelectedIndex = channelOptions.ToList().IndexOf(channel);

                        for (var index = 0; index < allTextBox.Length; index++)
                        {
                            var isUse = index < channel;
                            // Channel labels are shown only for used boxes and only with more than
                            // one channel. A single-channel value shows one unlabeled box.
                            allTextBlock[index].Visibility = (isUse && channel > 1).ToVisibleOrCollapse();
                            // Unused boxes are hidden by giving their column zero star width.
                            // Their text is still filled and parsed.
                            allColumns[index].Width = isUse ? new GridLength(1, GridUnitType.Star) : new GridLength(0, GridUnitType.Star);
                        }

                        // Values are stored in B, G, R, A order, so V2 goes to the R box and V0 to
                        // the B box.
                        TextBoxR.Text = v.V2.ToString(CultureInfo.CurrentCulture);
                        TextBoxG.Text = v.V1.ToString(CultureInfo.CurrentCulture);
                        TextBoxB.Text = v.V0.ToString(CultureInfo.CurrentCulture);
                        TextBoxA.Text = v.V3.ToString(CultureInfo.CurrentCulture);
                    }
                }),

                Observable.Merge(
                        ComboBoxChannels.SelectionChangedAsObservable().ToUnit(),
                        Observable.Merge(allTextBox.Select(t => Observable.Merge(
                                t.LostFocusAsObservable().ToUnit(),
                                t.KeyDownAsObservable().Where(e => e.EventArgs.Key == Key.Return).Do(e => e.EventArgs.Handled = true).ToUnit()))))
                    .Where(_ => !lockScope.Lock)
                    .SubscribeWithCatch(_ =>
                    {
                        var channel = channelOptions[ComboBoxChannels.SelectedIndex];
                        try
                        {
                            var r = double.Parse(TextBoxR.Text, CultureInfo.CurrentCulture);
                            var g = double.Parse(TextBoxG.Text, CultureInfo.CurrentCulture);
                            var b = double.Parse(TextBoxB.Text, CultureInfo.CurrentCulture);
                            var a = double.Parse(TextBoxA.Text, CultureInfo.CurrentCulture);
                            // With one channel only the R box is visible, so its value is copied
                            // into all three colour slots.
                            var value = channel == 1
                                ? new ImageProcessScalarSetting(r, r, r, a, channel)
                                : new ImageProcessScalarSetting(b, g, r, a, channel);
                            setting.SetValue(value);
                        }
                        catch (FormatException)
                        {
                        }
                    }));
        }
    }
}
