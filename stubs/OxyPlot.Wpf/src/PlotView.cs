// Stand-in for OxyPlot.Wpf's PlotView (OxyPlot.Wpf is not served here): a control that holds the
// OxyPlot.Core model and controller that Chart builds. The WPF renderer is not rebuilt, so no chart
// is drawn; a transparent background over the control's area takes the mouse, so the context menu
// set on it opens. Only the members Chart calls are here.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://oxyplot.org/wpf", "OxyPlot.Wpf")]

namespace OxyPlot.Wpf;

public class PlotView : Control
{
    public PlotModel? Model { get; set; }

    public IPlotController? Controller { get; set; }

    protected override void OnRender(DrawingContext drawingContext) =>
        drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
}
