/*
 * Shows a histogram in a window as a chart, a range selector and a table of per-step pixel counts.
 * The combo box defaults to the last available range and labels each entry by its step. The table
 * is rebuilt from scratch whenever the histogram values change or the skip-zero checkbox is
 * toggled.
 */
using ControlExtensions;
using ImageInterface;
using ReactiveUtility;
using System;
using System.Data;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;

namespace RenderImage;


public partial class HistogramDetailWindow {
    public HistogramDetailWindow() {
        InitializeComponent();
        this.SetAutomationId();
    }
    public IDisposable Bind(HistogramRangeDrawParameters histogramRangeDrawParameters, ImageHistogramProperty histogramProperty, IReadonlyReactiveProperty<HistogramValues> histogramValuesProperty) {
        return new CompositeDisposable(
            HistogramDrawControl.Bind(histogramRangeDrawParameters, histogramValuesProperty),
            ComboBoxHistogramRange.BindComboBox(histogramProperty.HistogramRangeProperty, SelectableItemGetterFactory.CreateForLastDefault(histogramProperty.AvailableHistogramRanges), h => h.HistogramStep.Step.DoubleTo8DigitString()),
            histogramValuesProperty.ValueChangedAsObservable().ToUnit()
                .Merge(CheckBoxSkip0Row.CheckChangedAsObservable().ToUnit())
                .SubscribeWithCatch(_ => {
                    var v = histogramValuesProperty.Value;
                    var skip = CheckBoxSkip0Row.GetChecked();
                    var dataTable = new DataTable();


                    // A single series gets one count column, and several series are labelled R, G,
                    // B, A in order. Indexing columnNames by series therefore covers at most four
                    // series.
                    var columnNames = v.StepValues.Count == 1 ? new[] { ImageDebuggerResource.Properties.Resources.Text_Count } : new[] { "R", "G", "B", "A"};
                    // Column 0 holds the step's pixel value, so series i goes into column i + 1.
                    dataTable.Columns.Add(new DataColumn(ImageDebuggerResource.Properties.Resources.Text_PixelValue));

                    for (int i = 0; i < v.StepValues.Count; i++) {
                        dataTable.Columns.Add(new DataColumn(columnNames[i]));
                    }

                    // Every row takes its step start from the first series, assuming all series
                    // share the same step count and boundaries; an empty StepValues gives the
                    // header only.
                    var firstStepValue = v.StepValues.FirstOrDefault() ?? [];
                    var stepDataRows = Enumerable.Range(0, firstStepValue.Length)
                        .Select(i => new StepDataRow(firstStepValue[i].StepStart, v.StepValues.Select(s => s[i].PixelCount).ToArray()))
                        .ToArray();


                    // When skip is checked, a row is dropped only if its counts sum to zero across
                    // all series. For example, [0,0,0] is removed and [0,3,0] is kept.
                    foreach (var rowData in skip ? stepDataRows.Where(d => d.Pixels.Sum() > 0).ToArray() : stepDataRows) {
                        var newRow = dataTable.NewRow();
                        newRow[0] = rowData.StepStart.DoubleTo8DigitString();

                        for (int i = 0; i < rowData.Pixels.Length; i++) {
                            newRow[i + 1] = rowData.Pixels[i];
                        }
                        dataTable.Rows.Add(newRow);

                    }
                    // Assigning a new DefaultView replaces the grid's whole contents on each
                    // refresh.
                    DataGridHistogramValue.ItemsSource = dataTable.DefaultView;
                })
        );
    }
    /// <summary>
    /// One table row: a step's start value and the pixel count of each series at that step, in
    /// series order.
    /// </summary>
    private class StepDataRow {
        private readonly double _stepStart;
        private readonly int[] _pixels;

        public StepDataRow(double stepStart, int[] pixels) {
            _stepStart = stepStart;
            _pixels = pixels;
        }
        public double StepStart => _stepStart;
        public int[] Pixels => _pixels;
    }
}
