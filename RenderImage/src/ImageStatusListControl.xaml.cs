/*
 * Shows a list of image summaries as a grid and can copy it as tab-separated text. Bind rebuilds
 * the grid for each new summary list: an auto-width header column plus one column per summary,
 * then rows for image type, size, optional channel names and one row per summary key. AddRow
 * places the header cell in column 0 and the value cells after it. CreateCopyText reads the grid
 * back row by row. The clipboard subscription is created again with each rebuild and returned as
 * that value's disposable.
 */
using ControlExtensions;
using ImageInterface;
using ReactiveUtility;
using System.Linq;
using ReactiveUnit = System.Reactive.Unit;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Reactive;

namespace RenderImage;

/// <summary>
/// ImageStatusListControl.xaml の相互作用ロジック
/// </summary>
public partial class ImageStatusListControl : UserControl
{
	public ImageStatusListControl()
	{
		this.InitializeComponent();
	}

	public IDisposable Bind(IReadonlyReactiveProperty<ImageSummaryList> summaryListProperty, ImageType imageType, MenuItem? copyContextMenu)
		=> new CompositeDisposable(
			summaryListProperty.ValueChangedAsObservable().BindFromObservable(summaryList =>
			{
				this.MainGrid.Children.Clear();
				this.MainGrid.RowDefinitions.Clear();
				this.MainGrid.ColumnDefinitions.Clear();
				// Column 0 holds the row names; columns 1..Count hold one summary each.
				this.MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				for (int i = 0; i < summaryList.Count; i++)
				{
					this.MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
				}

				var row = 0;
				row = this.AddRow(row, ImageDebuggerResource.Properties.Resources.Text_ImageType, imageType.GetTypeDisplayString());
				// An empty list shows a size of 0×0.
				row = this.AddRow(row, ImageDebuggerResource.Properties.Resources.Text_Size, SizeTextGetter.GetSizeText(summaryList.GetFirstOrDefault()?.Size ?? new OpenCvSharp.Size(0, 0)));
				if (summaryList.IsMultiChannel)
				{
					// The labels are cut to the summary count, e.g. three summaries give R, G, B.
					// More than four summaries still get only four labels.
					row = this.AddRow(row, "", new[] { "R", "G", "B", "A" }.Take(summaryList.Count).ToArray());
				}

				// The row keys come from the first summary, so an empty Summaries sequence adds
				// no rows here.
				foreach (var summaryKey in summaryList.Summaries.Take(1).SelectMany(s => s.GetKeyAndNames()))
				{
					// A key missing from a summary (null value) shows as an empty cell.
					row = this.AddRow(row, summaryKey.Name, summaryList.Summaries.Select(s => s.GetValue(summaryKey)?.DoubleTo8DigitString() ?? "").ToArray());
				}

				if (copyContextMenu is not null)
				{
					return copyContextMenu.ClickAsObservable().SubscribeWithCatch(_ => Clipboard.SetText(this.CreateCopyText()));
				}
				return Disposable.Empty;
			})
			);

	/// <summary>
	/// Adds a 25-pixel row, puts headerName in column 0 and values[i] in column i+1, and returns
	/// the next row index. A single value spans all data columns: with three summaries there are
	/// four columns, so it spans three.
	/// </summary>
	private int AddRow(int rowIndex, string headerName, params string[] values)
	{
		this.MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
		var header = new ImageStatusCell { CellText = headerName };
		Grid.SetRow(header, rowIndex);
		Grid.SetColumn(header, 0);
		MainGrid.Children.Add(header);
		for (int i = 0; i < values.Length; i++)
		{
			var value = new ImageStatusCell { CellText = values[i] };
			Grid.SetRow(value, rowIndex);
			Grid.SetColumn(value, i + 1);
			if (values.Length == 1 && values.Length < this.MainGrid.ColumnDefinitions.Count)
			{
				Grid.SetColumnSpan(value, this.MainGrid.ColumnDefinitions.Count - 1);
			}
			this.MainGrid.Children.Add(value);
		}
		rowIndex++;
		return rowIndex;
	}

	/// <summary>
	/// For each row index, takes that row's cells in column order and joins their text with tabs,
	/// then joins the rows with newlines. A spanned single value gives a two-field line.
	/// </summary>
	private string CreateCopyText() => string.Join(Environment.NewLine, Enumerable.Range(0, this.MainGrid.RowDefinitions.Count)
		.Select(row => Enumerable.ToArray(this.MainGrid.Children.OfType<ImageStatusCell>()
			.Where(c => Grid.GetRow(c) == row)
			.OrderBy(Grid.GetColumn)
			.Select(c => c.CellText))
		).Select(line => string.Join("\t", line)));
}
