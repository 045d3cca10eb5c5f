/*
 * Declares a source of chart line divider values and a factory that returns a layout control with
 * its binding.
 */
using System;
using System.Windows;
using ReactiveUtility;

namespace RenderImage;

public interface IChartLayoutSelector
{
    IReadonlyReactiveProperty<IChartLineDivider> CreateChartLineDividerProperty();
    (UIElement control, IDisposable binder) CreateLayoutControlAndBind();
}
