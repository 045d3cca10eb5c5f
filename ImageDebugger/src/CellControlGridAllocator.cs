/*
 * Lays out every bindable control as a grid. Each control is bound and paired with its property,
 * and a parallel list of controls with display strings drives a grid cell allocator on the compare
 * grid. A layout getter, built on demand, maps paths to cells. The returned getter owns the
 * allocator binding and the display-path property, and Equals/GetHashCode make all instances
 * interchangeable.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Controls;
using ControlExtensions;
using DataGridReport;
using GridLayout;
using ReactiveUtility;

namespace ImageDebugger
{
    using ImageDebuggerResource.Properties;
    [DataContract(Name = nameof(CellControlGridAllocator), Namespace = "")]
    public class CellControlGridAllocator : ICellControlAllocator
    {
        public CellAllocationPositionGetter<TControl, PropertyAndBind<TProperty, TBind>, TPath> BindAllocate<TControl, TBind,
            TProperty,
            TPath>(IReadonlyReactiveProperty<BindableControlWithProperty<TControl, TBind, TProperty>[]> controlsProperty,
            Grid gridCompare, GridLayoutProperty layoutProperty,
            SingleAllocateProperties<TPath> singleAllocateProperties, Func<TPath, string> getDisplayString, Func<TProperty, TPath> getPath )
            where TControl : System.Windows.UIElement
            where TBind : IDisposable where TPath : class where TProperty : class
        {
            // Bind() is called for every control whenever the controls array changes, so each
            // array gets its own set of binds held in a disposable list.
            var cellControlsProperty =
                controlsProperty.ToReadonlyReactivePropertyForDisposable(
                    (cs => new DisposableList<ControlAndBind<TControl, PropertyAndBind<TProperty, TBind>>>(cs
                        .Select(c =>
                            new ControlAndBind<TControl, PropertyAndBind<TProperty, TBind>>(c.Control,
                                new PropertyAndBind<TProperty, TBind>(c.Property, c.Bind()))).ToArray())));

            // Display strings are getDisplayString applied to getPath of each property. This list,
            // not the path list, feeds the cell allocator bound below.
            var controlPathProperty = controlsProperty.ToReadonlyReactiveProperty(
                controls => controls.Select(c => new ControlWithPath<string>(c.Control,getDisplayString(getPath(c.Property)))).ToArray());

            // The factory reads controlsProperty.Value when it runs, not when BindAllocate runs,
            // so each layout getter uses the latest controls.
            return new CellAllocationPositionGetter<TControl, PropertyAndBind<TProperty, TBind>, TPath>(
                () => new GridLayoutGetter<ControlWithPath<TPath>, TPath>(
                    controlsProperty.Value.Select(c => new ControlWithPath<TPath>(c.Control, getPath(c.Property)))
                        .ToArray(), c => c.UiElement, c => c.Path,
                    gridCompare), cellControlsProperty,
                new System.Reactive.Disposables.CompositeDisposable(
                    GridCellAllocator.BindGridAllocate(controlPathProperty, gridCompare, layoutProperty),
                    controlPathProperty
                )
            );
        }

        public string Name => Resources.Text_GridView;
        public System.Windows.UIElement CreateIconControl()
        {
            return new GridViewImage();
        }

        /// <summary>
        /// Any two instances of exactly this type are equal, and GetHashCode returns the constant 0
        /// to agree, so one instance can stand in for another. A subclass instance never equals a
        /// base instance, because the types are compared exactly.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
