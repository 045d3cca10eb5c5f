/*
 * Contract for placing bindable controls into the cells of a comparison grid, with a display name
 * and an icon control for choosing this allocator.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ControlExtensions;
using ReactiveUtility;

namespace ImageDebugger;

public interface ICellControlAllocator
{
    /// <summary>
    /// Returns a position getter; getPath maps each control's property to a path, and
    /// getDisplayString turns that path into the text shown for it.
    /// </summary>
    CellAllocationPositionGetter<TControl, PropertyAndBind<TProperty, TBind>, TPath>
        BindAllocate<TControl, TBind, TProperty, TPath>(
            IReadonlyReactiveProperty<BindableControlWithProperty<TControl, TBind, TProperty>[]> controlsProperty,
            Grid gridCompare,
            GridLayoutProperty layoutProperty,
            SingleAllocateProperties<TPath> singleAllocateProperties,
            Func<TPath, string> getDisplayString,
            Func<TProperty, TPath> getPath)
        where TControl : UIElement
        where TBind : IDisposable
        where TProperty : class
        where TPath : class;

    string Name { get; }

    UIElement CreateIconControl();
}
