using System.Data;
using System.Windows;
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
