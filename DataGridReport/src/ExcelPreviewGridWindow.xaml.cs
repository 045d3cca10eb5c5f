#nullable disable warnings
#nullable enable annotations

using System.Windows;
using ControlExtensions;

namespace DataGridReport;

/// <summary>
/// Interaction logic for ExcelPreviewGridWindow.xaml
/// </summary>
public partial class ExcelPreviewGridWindow : Window
{
    /// <summary>Initializes a new instance of the <see cref="ExcelPreviewGridWindow" /> class.</summary>
    public ExcelPreviewGridWindow()
    {
        this.InitializeComponent();
        // Runs after InitializeComponent so the named controls already exist when the automation
        // id is set.
        this.SetAutomationId();
    }
}
