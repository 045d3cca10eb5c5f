using System.Data;
using System.Windows;
using ControlExtensions;

namespace Chart
{
	public partial class ChartValuesWindow : Window
	{
		public ChartValuesWindow()
		{
			InitializeComponent();
			this.SetAutomationId();
		}

		/// <summary>
		/// The grid binds to the table's default view, so the columns expect Information, Value,
		/// Unit and Point fields.
		/// </summary>
		public void SetTable(DataTable table)
		{
			Grid.ItemsSource = table.DefaultView;
		}
	}
}
