using System.Data;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ControlExtensions;

namespace Chart
{
	public partial class ChartValuesWindow : Window
	{
		public ChartValuesWindow()
		{
			InitializeComponent();
			this.SetAutomationId();
			CommandBindings.Add(new CommandBinding(CloseCommand, (_, _) => Close()));
			DataContext = this;
			// Generated columns bind by property path, which reads '.', '/' or '(' in a column name as
			// path syntax; the table's indexer takes the name whole ('^' escapes its own specials).
			Grid.AutoGeneratingColumn += (_, e) => ((DataGridBoundColumn)e.Column).Binding =
				new Binding("[" + Regex.Replace(e.PropertyName, @"[\[\],^]", "^$0") + "]");
		}

		public ICommand CloseCommand => ApplicationCommands.Close;

		/// <summary>
		/// The grid binds to the table's default view; its columns differ per chart, so they are
		/// generated from the table.
		/// </summary>
		public void SetTable(DataTable table)
		{
			Grid.Columns.Clear();
			Grid.AutoGenerateColumns = true;
			Grid.ItemsSource = table.DefaultView;
		}
	}
}
