// Stand-in for OxyPlot.Wpf's PlotView (OxyPlot.Wpf is not served here): a control that holds the
// OxyPlot.Core model and controller that Chart builds. The WPF renderer is not rebuilt, so nothing
// is drawn; only the members Chart calls are here.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://oxyplot.org/wpf", "OxyPlot.Wpf")]

namespace OxyPlot.Wpf;

public class PlotView : Control
{
    public PlotModel? Model { get; set; }

    public IPlotController? Controller { get; set; }
}
