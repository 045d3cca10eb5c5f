/*
 * Bundles what a cell allocator returns: a deferred factory for the grid layout, the reactive list
 * of placed controls with their binds, and a resource holding the allocator's subscriptions and
 * layout changes. Callers read the controls and ask for a layout, then dispose the whole bundle
 * when the view changes.
 */
using System;
using ControlExtensions;
using DataGridReport;
using ReactiveUtility;

namespace ImageDebugger
{
    public class CellAllocationPositionGetter<TControl, TBind, TPath> : IDisposable
        where TControl : System.Windows.UIElement
        where TBind : IDisposable
        where TPath : class
    {
        private readonly Func<IGridLayoutGetter<TPath>> _gridLayoutGetter;
        private readonly IReadonlyReactiveProperty<DisposableList<ControlAndBind<TControl, TBind>>> _controlsProperty;
        private readonly IDisposable _resource;

        public CellAllocationPositionGetter(Func<IGridLayoutGetter<TPath>> gridLayoutGetter, IReadonlyReactiveProperty<DisposableList<ControlAndBind<TControl, TBind>>> controlsProperty, IDisposable resource)
        {
            _gridLayoutGetter = gridLayoutGetter;
            _controlsProperty = controlsProperty;
            _resource = resource;
        }

        public IReadonlyReactiveProperty<DisposableList<ControlAndBind<TControl, TBind>>> ControlsProperty =>
            _controlsProperty;

        public IGridLayoutGetter<TPath> GetGridLayoutGetter()
        {
            // The factory runs on every call, so each layout getter reflects the controls current
            // at that moment.
            return _gridLayoutGetter();
        }

        public void Dispose()
        {
            // Disposes the allocator's resource before the controls property, in that order.
            _resource.Dispose();
            _controlsProperty.Dispose();
        }
    }
}
