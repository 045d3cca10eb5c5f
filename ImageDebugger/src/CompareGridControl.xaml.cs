/*
 * Builds a file comparison grid: each comparable property gets its own control, and a
 * user-editable checked and ordered filter list decides which of them are displayed and allocated
 * into grid cells. The displayed property list drives the reference property, the file bind list
 * and the image side bar, which opens when any displayed image requests it. Side bar width is kept
 * in step both ways between the stored setting and the grid column, with a lock scope to stop
 * feedback. Everything Bind creates goes into one CompositeDisposable inside the returned
 * CompareGridBindProperty, so the caller must dispose it to release the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Reactive;
using ControlExtensions;
using DataKeyValue;
using FileFolderFilter;
using FileInterface;
using FolderTree;
using ImageInterface;
using License;
using ReactiveUtility;
using RenderImage;

namespace ImageDebugger
{
    public partial class CompareGridControl
    {
        #region Public Methods

        public CompareGridControl()
        {
            InitializeComponent();
            // The difference toggle icon is filled with a linear gradient of the histogram color
            // map colors.
            var colors = HistogramColors.GetColorMapColors();
            ImageShowDifferenceIcon.Fill = HistogramColors.CreateLinearGradientBrush(colors);
        }

        public CompareGridBindProperty<TProperty, TBind> Bind<TProperty, TBind>(TProperty[] properties, IReactiveProperty<TProperty> referenceProperty, IFileComparablePropertyBinder<TProperty, TBind> binder, FileViewProperty fileViewProperty, CompareGridFilterSetting compareGridFilterSetting, LicenseProperty licenseProperty)
            where TProperty : class, IFileComparableProperty
            where TBind : IDisposable
        {
            // One control per input property, in input order, paired with its property so later
            // filtering and ordering can work on the pairs.
            var controlAndBinds = properties.Select(p => new BindableControlWithProperty<UIElement, TBind, TProperty>(binder.GetBindableControl(p, fileViewProperty), p)).ToArray();

            // The starting filter comes from the saved check-with paths; a null list shows
            // everything checked (see GetDefaultFilteredItems).
            var filteredItems = new ReactiveProperty<CheckWith<BindableControlWithProperty<UIElement, TBind, TProperty>>[]>(GetDefaultFilteredItems(controlAndBinds, compareGridFilterSetting.CheckWithPaths));
            // Only checked entries are displayed, and they keep the order of the filter list.
            var displayControlAndBind = filteredItems.ToReadonlyReactiveProperty(v => v.Where(t => t.Check).Select(t => t.Item).ToArray());
            var displayProperties = displayControlAndBind.ToReadonlyReactiveProperty(list => list.Select(c => c.Property).ToArray());
            // Whenever the displayed list changes, the reference becomes its first property, or
            // default (null, since TProperty is a class) when nothing is displayed.
            var referenceSubscription = displayProperties.ValueChangedAsObservable().SubscribeWithCatch(f => referenceProperty.SetValue(f.Any() ? f.First() : default));

            // The file list is built from all properties but follows the displayed subset.
            var fileBindListProperty = FilePropertyList.CreateFileList(properties, displayProperties);

            var filterTextProperty = new ReactiveProperty<string>(compareGridFilterSetting.FilterText);

            // Single view state is restored from the saved selected path and split ratio.
            var singleAllocateProperties = new SingleAllocateProperties<CellPath>(new CurrentPathProperty<CellPath>(compareGridFilterSetting.SingleViewSetting.SingleSelectedPath), new ReactiveProperty<GridSplitRatio>(compareGridFilterSetting.SingleViewSetting.SingleSplitRatio));

            // Whenever the cell allocator changes, the displayed controls are allocated into
            // GridCompare again, keyed by each bind's path.
            var gridAllocateProperty = fileViewProperty.CellControlAllocator.ToReadonlyReactivePropertyForDisposable(
                allocator =>
                {
                    // The cursor setter lives only for the duration of the allocation because the
                    // using declaration ends with the lambda.
                    using var _ = new MouseCursorSetter();
                    return allocator.BindAllocate(
                    displayControlAndBind,
                    GridCompare,
                    binder.CellLayoutBinder.GridLayoutProperty,
                    singleAllocateProperties,
                    c => c.GetDisplayString(),
                    b => b.Path);
                });

            var headerMenuControl = binder.CreateCompareHeaderMenu(properties);
            // The header menu panel is collapsed when the binder provides no menu, and shown and
            // filled otherwise.
            GridCompareHeaderMenu.Visibility = (headerMenuControl is not null).ToVisibleOrCollapse();
            if (headerMenuControl is not null)
            {
                GridCompareHeaderMenu.Children.Add(headerMenuControl.Control);
            }

            // getBinds is evaluated when called, so it reflects the display list at that moment
            // rather than at bind time.
            var getBinds = new Func<CompositeFileListPropertyBind[]>(() =>
            {
                // Maps each displayed property to its display position.
                var displayPropertyDictionary = displayProperties.Value.Select((p, i) => new KeyValuePair<TProperty, int>(p, i)).ToDictionary(v => v.Key, v => v.Value);
                // Example: properties [A,B,C] with display [C,A] give the dictionary {C:0, A:1},
                // so the result is C's then A's file bind, and null binds are dropped.
                return properties.Where(p => displayPropertyDictionary.ContainsKey(p)).OrderBy(p => displayPropertyDictionary[p]).Select(p => p.FileBind.Value).Where(v => v is not null).Select(v => v!).ToArray();
            });

            // Besides the subscriptions, the composite also disposes the reactive properties
            // created above.
            return new CompareGridBindProperty<TProperty, TBind>(
                fileViewProperty: fileViewProperty,
                getBinds: getBinds,
                filtered: filteredItems,
                filterTextProperty: filterTextProperty,
                allocatorProperty: gridAllocateProperty,
                singleAllocateProperties: singleAllocateProperties,
                bind: new CompositeDisposable(
                    referenceSubscription,
                    BindHeader(binder, controlAndBinds, filteredItems, gridAllocateProperty, fileViewProperty, filterTextProperty),
                    binder.BindSynchronize(properties, fileViewProperty),
                    CheckBoxSynchronize.ToCheckable().BindCheckable(fileViewProperty.Synchronize),
                    ToggleButtonShowDifference.ToCheckable().BindCheckable(fileViewProperty.ShowDifference),
                    ToggleButtonImageStatusVisible.ToCheckable().BindCheckable(fileViewProperty.ImageFileViewProperties.SideBarProperty.SideBarVisible),
                    BindImageSideBar(binder, fileViewProperty, fileBindListProperty, singleAllocateProperties, licenseProperty),
                    ImageFileSynchronizer.BindImageSynchronize(fileBindListProperty, fileViewProperty),
                    BindSideBarWidth(fileViewProperty.ImageFileViewProperties.SideBarProperty),
                    headerMenuControl ?? Disposable.Empty,
                    displayProperties,
                    displayControlAndBind,
                    filteredItems,
                    filterTextProperty,
                    fileBindListProperty,
                    singleAllocateProperties.CurrentPathProperty,
                    singleAllocateProperties.SingleSplitRatio
                    ));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Binds two behaviours. Every displayed image can ask to open the side bar on a given
        /// setting, and the side bar control is bound to the current image set only while the side
        /// bar is visible.
        /// </summary>
        private IDisposable BindImageSideBar<TProperty, TBind>(IFileComparablePropertyBinder<TProperty, TBind> binder, FileViewProperty fileViewProperty, IReadonlyReactiveProperty<FilePropertyList> fileBindListProperty, SingleAllocateProperties<CellPath> singleAllocateProperties, LicenseProperty licenseProperty)
            where TProperty : class, IFileComparableProperty
            where TBind : IDisposable
        {
            // Holds the image whose request last opened the side bar; it is shared with the side
            // bar control and is disposed with the composite.
            var selectImageProperty = new ReactiveProperty<ImageFileProperty?>(null);
            var selectorProperty = fileViewProperty.ImageFileViewProperties.SideBarProperty.ImageSideBarSelectorProperty;

            // DistinctUntilChanged skips repeated visibility values, so the side bar binding below
            // is not rebuilt for them.
            var visibilityChangedObservable = fileViewProperty.ImageFileViewProperties.SideBarProperty.SideBarVisible.ValueChangedAsObservable().DistinctUntilChanged();

            return new CompositeDisposable(
                fileBindListProperty.ValueChangedAsObservable()
                    .BindFromObservable(fileList =>
                    {
                        return fileList.ImageFileChangeAsObservable()
                            .BindFromObservable(allImages =>
                            {
                                // Subscribes to the show request of every image in the current set
                                // and bundles these subscriptions into one disposable.
                                return new CompositeDisposable(allImages.FileProperties.Select(image => image.ImageSideBarShowRequestSubject.SubscribeWithCatch(setting =>
                                {
                                    selectImageProperty.SetValue(image);
                                    // The selector is replaced by a single-setting selector only
                                    // when the requested setting is not already among its
                                    // settings, so an existing multi-setting choice that contains
                                    // it is kept.
                                    if (!selectorProperty.Selector.Value.ControlSettings.Contains(setting))
                                    {
                                        selectorProperty.Selector.SetValue(new ImageSideBarSelectSettingSingle(setting));
                                    }
                                    // Visibility is set last, so the side bar binding below sees
                                    // the selected image and selector already updated.
                                    fileViewProperty.ImageFileViewProperties.SideBarProperty.SideBarVisible.SetValue(true);
                                }))
                                    .ToArray());
                            });
                    }),
                visibilityChangedObservable
                .BindFromObservable(visible =>
                {
                    // When hidden, the control is collapsed and nothing is bound.
                    if (!visible)
                    {
                        ImageSideBarControl.Visibility = Visibility.Collapsed;
                        return Disposable.Empty;
                    }
                    // Stays collapsed until an image set arrives.
                    ImageSideBarControl.Visibility = Visibility.Collapsed;
                    return fileBindListProperty.ValueChangedAsObservable()
                            .BindFromObservable(fileList =>
                            {
                                return fileList.ImageFileChangeAsObservable()
                                    .BindFromObservable(images =>
                                        {
                                            // With no images, the side bar stays collapsed and no
                                            // binding is made.
                                            ImageSideBarControl.Visibility = images.FileProperties.Any().ToVisibleOrCollapse();
                                            if (!images.FileProperties.Any()) return Disposable.Empty;

                                            return new CompositeDisposable(
                                            ImageSideBarControl.Bind(images, selectImageProperty, fileViewProperty.ImageFileViewProperties, fileViewProperty.ShowDifference, binder.SideBarLayoutSelector, singleAllocateProperties.CurrentPathProperty.CurrentPath, licenseProperty.StatusProperty, licenseProperty.LicenseOpenRequestSubject),
                                            Disposable.Create(() =>
                                            {
                                                // Disposing this binding collapses the side bar
                                                // again.
                                                ImageSideBarControl.Visibility = Visibility.Collapsed;
                                            }));
                                        });
                            });
                }),
                selectImageProperty);
        }

        /// <summary>
        /// Keeps the stored side bar width and the grid columns in step. Changes to visibility or
        /// width set the column widths, and a user resize of GridSideBar writes the actual width
        /// back to the setting. The lock scope marks writes made by the first subscription so that
        /// the resize handler ignores them.
        /// </summary>
        private IDisposable BindSideBarWidth(ImageSideBarProperty sideBarProperty)
        {
            var lockScope = new LockScope();
            return new CompositeDisposable(
                sideBarProperty.SideBarVisible.ValueChangedAsObservable().ToUnit().Merge(sideBarProperty.SideBarWidth.ValueChangedAsObservable().ToUnit()).SubscribeWithCatch(_ =>
                {
                    using (lockScope.CreateLockScope())
                    {
                        var sideBarVisible = sideBarProperty.SideBarVisible.Value;
                        var sideBarWidth = sideBarProperty.SideBarWidth.Value;
                        // Hidden gives columns 0 and 1 zero pixels; visible gives column 0 the
                        // stored pixel width and lets column 1 size itself.
                        this.GridEntire.ColumnDefinitions[0].Width = sideBarVisible ? new System.Windows.GridLength(sideBarWidth.Pixel, System.Windows.GridUnitType.Pixel) : new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
                        this.GridEntire.ColumnDefinitions[1].Width = sideBarVisible ? System.Windows.GridLength.Auto : new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
                    }
                }),
                GridSideBar.SizeChangedAsObservable().Where(_ => !lockScope.Lock).SubscribeWithCatch(_ =>
                {
                    // Width is only stored while visible, so the zero width of a hidden side bar
                    // never overwrites the saved width.
                    if (sideBarProperty.SideBarVisible.Value)
                    {
                        var width = this.GridEntire.ColumnDefinitions[0].ActualWidth;
                        sideBarProperty.SideBarWidth.SetValue(new GridLengthPixel(width));
                    }
                }));
        }

        /// <summary>
        /// With null paths, every item is kept and checked in input order. Otherwise only items
        /// whose path appears in the saved paths are kept, ordered by saved index and checked by
        /// the saved flag. Example: saved [b:false, a:true] with items a, b, c gives [b unchecked,
        /// a checked], and c is dropped. Saved paths must be distinct because ToDictionary throws
        /// on duplicate keys.
        /// </summary>
        private static CheckWith<BindableControlWithProperty<UIElement, TBind, TProperty>>[] GetDefaultFilteredItems<TProperty, TBind>(BindableControlWithProperty<UIElement, TBind, TProperty>[] allControlAndBinds, CheckWithPath[]? defaultPaths)
            where TProperty : class, IFileComparableProperty
            where TBind : IDisposable
        {
            if (defaultPaths is null) return allControlAndBinds.Select(c => new CheckWith<BindableControlWithProperty<UIElement, TBind, TProperty>>(c, true)).ToArray();

            var indexDictionary = defaultPaths.Select((p, i) => new KeyValuePair<string, Tuple<int, bool>>(p.Path, Tuple.Create(i, p.Check))).ToDictionary(p => p.Key, p => p.Value);

            return allControlAndBinds
                .Where(c => indexDictionary.ContainsKey(c.Property.Path.Path))
                .OrderBy(c => indexDictionary[c.Property.Path.Path].Item1)
                .Select(c => new CheckWith<BindableControlWithProperty<UIElement, TBind, TProperty>>(c, indexDictionary[c.Property.Path.Path].Item2))
                .ToArray();
        }

        /// <summary>
        /// Sets the filter button text, binds the button to edit the filtered items and filter text
        /// over all controls, and binds layout customization. The lambda reads the current
        /// allocation's binds each time it is called, so the customize popup sees the cells as they
        /// are then.
        /// </summary>
        private IDisposable BindHeader<TProperty, TBind>(IFileComparablePropertyBinder<TProperty, TBind> binder, BindableControlWithProperty<UIElement, TBind, TProperty>[] allControlAndBinds, IReactiveProperty<CheckWith<BindableControlWithProperty<UIElement, TBind, TProperty>>[]> filteredItems, IReadonlyReactiveProperty<CellAllocationPositionGetter<UIElement, PropertyAndBind<TProperty, TBind>, CellPath>> gridAllocateProperty, FileViewProperty fileViewProperty, ReactiveProperty<string> filterTextProperty)
            where TProperty : class, IFileComparableProperty
            where TBind : IDisposable
        {
            FileFolderFilterButton.ButtonText = binder.FileFolderFilterButtonName;
            return new CompositeDisposable(
                FileFolderFilterBinder.BindFilter(FileFolderFilterButton, allControlAndBinds, filteredItems, filterTextProperty),
                BindCustomizeLayout(fileViewProperty, binder.CellLayoutBinder, () => gridAllocateProperty.Value.ControlsProperty.Value.Values.Select(c => c.Bind).ToArray()));
        }

        /// <summary>
        /// The toggle button opens and closes the popup and also follows the cell allocator. The
        /// popup uses the layout control's OK and Cancel buttons, and it gets a factory that binds
        /// the layout control with a subject for requesting close. The customize layout property
        /// built from the allocator is disposed with the rest.
        /// </summary>
        private CompositeDisposable BindCustomizeLayout<TProperty, TBind>(FileViewProperty fileViewProperty, ICellLayoutBinder<TProperty, TBind> cellLayoutBinder, Func<PropertyAndBind<TProperty, TBind>[]> displayItems)
            where TProperty : class, IFileComparableProperty
            where TBind : IDisposable
        {
            var customizeLayoutProperty = new CustomizeLayoutProperty(fileViewProperty.CellControlAllocator);
            return new CompositeDisposable(
                ToggleButtonCustomizeLayout.BindToggleButtonAndPopUp(PopUpCustomizeLayout, null),
                ToggleButtonCustomizeLayout.BindCellLayoutButton(fileViewProperty.CellControlAllocator),
                PopUpCustomizeLayout.BindPopUpOpenClose(new PopUpKeyBindControls(CustomizeLayoutControl, null, CustomizeLayoutControl.ButtonCancel, CustomizeLayoutControl.ButtonOk), popUpClosedRequestSubject => CustomizeLayoutControl.Bind(displayItems, GridCompare, cellLayoutBinder, customizeLayoutProperty, popUpClosedRequestSubject)),
                customizeLayoutProperty);
        }

        #endregion
    }
}
