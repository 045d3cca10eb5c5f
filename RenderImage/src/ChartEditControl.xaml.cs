/*
 * Wires the chart editing view as three nested bindings. Each new set of chart value properties
 * rebinds to the key selector. Each selector rebinds the key selection control and the line
 * divider, and each line divider rebinds the chart draw control. The innermost call draws with
 * line key names shown, a minimum height of 260 and no menu items.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using ControlExtensions;
using FileInterface;
using ReactiveUtility;
using Chart;

namespace RenderImage
{
    /// <summary>
    /// Interaction logic for ChartEditControl.xaml
    /// </summary>
    public partial class ChartEditControl
    {
        public ChartEditControl()
        {
            InitializeComponent();
        }

        public IDisposable Bind(ChartKeyValueHolder chartKeyHolder,
                                ChartKeySetGetter chartKeySetGetter,
                                ChartFilesProperty chartFilesProperty,
                                IReadonlyReactiveProperty<IChartFile> highLightFile)
        {
            return new CompositeDisposable
            {
                chartFilesProperty.ChartValuePropertiesObservable.BindFromObservable(fileProperties =>
                {
                    return chartKeyHolder.KeySelectorProperty.ValueChangedAsObservable()
                                         .BindFromObservable(selectorProperty => new CompositeDisposable
                                         {
                                             KeysSelectControl.Bind<ChartKeyId, IChartKeySelector, ChartKeySingle, ChartKeyMulti>(selectorProperty),
                                             chartFilesProperty.ChartLineDivideProperty.ValueChangedAsObservable().BindFromObservable(lineDivider =>
                                             {
                                                 // The selector's own Selector property is passed on,
                                                 // so changes within one selector value redraw inside
                                                 // BindChartDraw without rebuilding this nesting; the
                                                 // last menu factory is a fixed empty array.
                                                 return ChartDrawControl.BindChartDraw(chartKeySetGetter, fileProperties, selectorProperty.Selector, lineDivider,
                                                                                       highLightFile, showLineKeyName:true, minHeight:260, new IMenuItemFactory[0],new NullReadonlyReactiveProperty<IMenuItemFactory[]>(new IMenuItemFactory[0]));
                                             })
                                         });
                }),
            };
        }
    }
}
