/*
 * Shows one control at a time. The compare grid is split into a list of paths, a draggable
 * splitter and a content area. The current path picks which bindable control is bound and placed
 * in the content area, and the layout getter maps only that control's path to cell (0,0) of a 1×1
 * grid. Disposing the returned getter clears the compare grid and ends every subscription and
 * derived property created here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using ControlExtensions;
using DataGridReport;
using ReactiveUtility;

namespace ImageDebugger
{
    using ImageDebuggerResource.Properties;
    [DataContract(Name = nameof(CellControlSingleAllocator), Namespace = "")]
    public class CellControlSingleAllocator : ICellControlAllocator
    {
        public CellAllocationPositionGetter<TControl, PropertyAndBind<TProperty, TBind>, TPath>
            BindAllocate<TControl, TBind, TProperty, TPath>(
            IReadonlyReactiveProperty<BindableControlWithProperty<TControl, TBind, TProperty>[]> bindableControls,
            Grid gridCompare, GridLayoutProperty layoutProperty, SingleAllocateProperties<TPath> singleAllocateProperties,
            Func<TPath, string> getDisplayString, Func<TProperty, TPath> getPath )
            where TControl : System.Windows.UIElement where TBind : IDisposable where TPath : class where TProperty : class
        {
            var listBox = new SingleSelectListBoxControl();
            var singleControl = new Grid();

            // Three columns: a 300-pixel list, a 5-pixel splitter, and content taking the
            // remaining width. The children below go into columns 0, 1 and 2 in that order.
            gridCompare.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(300)
            });
            gridCompare.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(5)
            });
            gridCompare.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            // The list box has no column set, so it sits in column 0.
            gridCompare.Children.Add(listBox);
            var splitter = new GridSplitter
            {
                Width = 5,
                HorizontalAlignment = HorizontalAlignment.Stretch,
            };
            Grid.SetColumn(splitter, 1);
            gridCompare.Children.Add(splitter);

            Grid.SetColumn(singleControl, 2);
            gridCompare.Children.Add(singleControl);

            var currentPath = singleAllocateProperties.CurrentPathProperty.CurrentPath;
            // With a null or unknown path the first control is shown, as the list selects its
            // first item then.
            var currentControlProperty = currentPath.MergeReadonlyReactiveProperty(bindableControls,
                (p, controls) =>
                    p == null ? controls.FirstOrDefault() : controls.ToDictionary(c => getPath(c.Property), c => c)
                        .TryGetValue(p, out var b)
                        ? b
                        : controls.FirstOrDefault()
            );
            // Only the current control is bound. Each change of the current control builds a fresh
            // one-element list with a new Bind(). With no controls, FirstOrDefault gives null, and
            // the list is empty.
            var currentBindProperty = currentControlProperty.ToReadonlyReactivePropertyForDisposable(b =>
                new DisposableList<ControlAndBind<TControl, PropertyAndBind<TProperty, TBind>>>(b == null? Array.Empty<ControlAndBind<TControl, PropertyAndBind<TProperty, TBind>>>() : 
                new []{new ControlAndBind<TControl,
                        PropertyAndBind<TProperty, TBind>>(b.Control,
                        new PropertyAndBind<TProperty, TBind>(b.Property, b.Bind()))}));

            // Paths in control order. The list box shows them, and the z-index step looks up the
            // current path's index in this array.
            var pathsProperty = bindableControls.ToReadonlyReactiveProperty(bs => bs.Select(b => getPath(b.Property)).ToArray());
            return new CellAllocationPositionGetter<TControl, PropertyAndBind<TProperty, TBind>, TPath>(() =>
            {
                // Reads the current control at call time. With no controls the path is null, and
                // since a non-null key never equals null, the getter then maps no key to a cell.
                var c = currentControlProperty.Value;
                var tPath = c?.Property != null ? getPath(c.Property) : null;
                return new SingleGridLayoutGetter<TPath>(tPath);
            }, currentBindProperty, new CompositeDisposable
            (
                listBox.Bind(currentPath, pathsProperty, getDisplayString),
                currentBindProperty.ValueChangedAsObservable().BindFromObservable(controls =>
                {
                    // Adds the bound controls to the content area. The disposable returned below
                    // removes exactly these controls again.
                    foreach (var c in controls.Values)
                    {
                        singleControl.Children.Add(c.Control);
                    }

                    return Disposable.Create((() =>
                    {
                        foreach (var c in controls.Values)
                        {
                            singleControl.Children.Remove(c.Control);
                        }
                    }));
                }),
                currentPath.ValueChangedAsObservable().DistinctUntilChanged().SubscribeWithCatch(currentPath =>
                {
                    var bindableControlAndBind = currentBindProperty.Value;
                    var p = pathsProperty.Value;
                    // IndexOf gives -1 for a path not in the list, and Math.Max raises that to 0.
                    // For example, with paths [a, b] and current path c the index is 0, and with
                    // current path b it is 1. A null path also gives 0.
                    var index = Math.Max(0, currentPath != null ? p.ToList().IndexOf(currentPath) : 0);
                    for (var i = 0; i < bindableControlAndBind.Values.Length; i++)
                    {
                        Panel.SetZIndex(bindableControlAndBind.Values[i].Control, i == index ? 1 : 0);
                    }
                }),
                singleAllocateProperties.SingleSplitRatio.BindGridColumnSplit(
                    new NullReadonlyReactiveProperty<bool>(true), new NullReadonlyReactiveProperty<bool>(true), gridCompare,
                    listBox),
                Disposable.Create(() =>
                {
                    {
                        // Clearing children, columns and rows removes the layout built above,
                        // leaving gridCompare empty when this getter is disposed.
                        gridCompare.Children.Clear();
                        gridCompare.ColumnDefinitions.Clear();
                        gridCompare.RowDefinitions.Clear();
                    }
                }),
                currentControlProperty,
                currentBindProperty,
                pathsProperty
            ));
        }

        public string Name => Resources.Text_SingleView;

        public System.Windows.UIElement CreateIconControl()
        {
            return new SingleViewImage();
        }
        /// <summary>
        /// Layout for single view: a 1×1 grid with no headers, where only the stored key maps to
        /// cell (0,0).
        /// </summary>
        private class SingleGridLayoutGetter<TKey> : IGridLayoutGetter<TKey>
        {
            private readonly TKey? _single;
            public SingleGridLayoutGetter(TKey? single)
            {
                _single = single;
            }

            public DataCellPosition? GetDataCellPosition(TKey key)
            {
                // key must be non-null, since Equals is called on it. A null _single matches no
                // non-null key.
                if (!key.Equals(_single))
                {
                    return null;
                }
                return new DataCellPosition(0, 0);
            }

            public DataGridHeaderAndSize GetDataGridSize()
            {
                return new DataGridHeaderAndSize(new DataGridSize(1,1),
                    new Dictionary<DataCellPosition, string>(), new Dictionary<DataCellPosition, string>());
            }
        }

        /// <summary>
        /// Equal to any instance of exactly this type. The constant hash of 0 agrees with that.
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

            return obj.GetType() == GetType();
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
