/*
 * Builds a side bar of image tool controls for a fixed set of image files. Bind keeps a local
 * selected-image property. The incoming selection, the current cell path and the file combo box
 * all drive it, and it also switches when the first control cannot show the chosen file. Whenever
 * the layout selector or the license status changes, the panel is cleared and one control is
 * created per setting. Unlicensed controls are disabled and covered by a license notice, and the
 * file picker is hidden unless some usable control needs a file selection. Disposing the returned
 * composite removes the controls and disposes the local property.
 */
using ControlExtensions;
using FileInterface;
using ReactiveUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using FolderTree;
using License;

namespace RenderImage
{
    public partial class ImageSideBarControl
    {
        public ImageSideBarControl()
        {
            InitializeComponent();
        }

        public IDisposable Bind(ImageFileProperties imageFileProperties,
            IReadonlyReactiveProperty<ImageFileProperty> selectImageProperty,
            ImageFileViewProperties imageFileViewProperties,
            IReadonlyReactiveProperty<bool> showDifference, SideBarLayoutSelector layoutSelector,
            IReadonlyReactiveProperty<CellPath> currentCellPath,
            IReadonlyReactiveProperty<LicenseStatus> licenseStatusProperty,
            IObserver<Unit> licenseWindowRequestObserver)
        {
            var allImages = imageFileProperties.FileProperties;
            var selectorProperty = imageFileViewProperties.SideBarProperty.ImageSideBarSelectorProperty;
            // Keeps an incoming selection only if it belongs to this file set; at first it otherwise
            // falls back to the first file, and First throws when there are no files.
            var imageSelectProperty =
                new ReactiveProperty<ImageFileProperty>(selectImageProperty.Value is not null &&
                                                        allImages.Contains(selectImageProperty.Value)
                    ? selectImageProperty.Value
                    : allImages.First());
            // Exposes the selected image's core properties as a read-only property; it is added to
            // the returned composite so it is disposed with the binding.
            var selectedImageCoreProperty = imageSelectProperty
                .ToReadonlyReactiveProperty(image => image.ImageCoreProperties)
                .ToSingleReadonly();

            // Names are computed once for the fixed file set. The combo box only offers files from
            // that set, so every lookup finds a key.
            var imageNameDictionary = GetFileSelectComboBoxItemName(allImages);

            // Shared with the final disposable; once true, late cell-path notifications no longer
            // write into the disposed local property.
            bool isDisposed = false;

            return new CompositeDisposable
            (
                selectImageProperty.ValueChangedAsObservable().SubscribeWithCatch(image =>
                {
                    // An outside selection is copied in only when it belongs to this file set;
                    // null or foreign files leave the current selection unchanged.
                    if (image is not null && allImages.Contains(image))
                    {
                        imageSelectProperty.SetValue(image);
                    }
                }),
                currentCellPath.ValueChangedAsObservable().SubscribeWithCatch(cellPath =>
                {
                    // Guards against a notification arriving after the local property has been
                    // disposed.
                    if (isDisposed)
                    {
                        return;
                    }
                    if (cellPath is not null)
                    {
                        // The first file whose cell path matches is selected; if none matches, the
                        // previous selection stays.
                        var selectImage = allImages.FirstOrDefault(i => i.CellPath.Equals(cellPath));
                        if (selectImage is not null)
                        {
                            imageSelectProperty.SetValue(selectImage);
                        }
                    }
                }),
                SingleMultiSelectControl.Bind(selectorProperty),
                ComboBoxFileSelect.BindComboBox(imageSelectProperty,
                    SelectableItemGetterFactory.CreateForFirstDefault(allImages),
                    i => imageNameDictionary[i]),
                BindSelectFileChange(selectorProperty, imageSelectProperty, imageFileProperties, showDifference),
                new IObservable<Unit>[]
                    {
                        selectorProperty.Selector.ValueChangedAsObservable().ToUnit(),
                        licenseStatusProperty.ValueChangedAsObservable().DistinctUntilChanged().ToUnit()
                    }
                    .Merge()
                    .BindFromObservable(_ =>
                    {
                        // Reads the current values of both sources instead of the emitted unit, so
                        // a change to either one rebuilds with the latest layout and license
                        // status.
                        var setting = selectorProperty.Selector.Value;
                        var licenseStatus = licenseStatusProperty.Value;
                        // Old controls are removed before the rebuild, so the panel holds only the
                        // controls of the current setting.
                        StackPanelControls.Children.Clear();
                        // In a multi-unit layout, each control is wrapped with a header showing
                        // the setting's name and icon; in a single layout, the control is used as
                        // is.
                        IUnitControlFactory unitControlFactory = setting.IsMultiUnit
                            ? new UnitControlFactoryWithHeader()
                            : new UnitControlFactory();
                        // The picker is shown only if at least one control both needs a file
                        // selection and is usable under the license. For example, if every such
                        // control is unlicensed, the picker collapses.
                        GridFileSelect.Visibility = setting.ControlSettings.Any(s =>
                                ImageSideBarControlBinderFactory.ToControlBinder(s).FileSelector.ShouldSelect() && s.CanUse(licenseStatus))
                            .ToVisibleOrCollapse();
                        return new CompositeDisposable(setting.ControlSettings.Select(s =>
                        {
                            var controlBinder = ImageSideBarControlBinderFactory.ToControlBinder(s);
                            // Each control is built around the image selected at the moment of the
                            // rebuild, along with the shared core-properties view and the full
                            // list of settings.
                            var (control, controlBinding) = controlBinder.CreateControlAndBind
                            (
                                imageSelectProperty.Value,
                                selectedImageCoreProperty,
                                imageFileProperties,
                                imageFileViewProperties,
                                setting.ControlSettings,
                                layoutSelector
                            );

                            var canUse = s.CanUse(licenseStatus);
                            // Unlicensed controls are still created and shown, but they are
                            // disabled and get the license overlay.
                            control.IsEnabled = canUse;
                            var (sideBarControl, sideBarControlBinding) = CreateSideBarControl(canUse, control, licenseWindowRequestObserver);
                            var oneControl = unitControlFactory.CreateControl(sideBarControl, s);
                            StackPanelControls.Children.Add(oneControl);
                            // Disposing a control's bindings also removes it from the panel, so a
                            // rebuild or the final disposal leaves no stale controls.
                            return new CompositeDisposable
                            (
                                controlBinding,
                                sideBarControlBinding,
                                Disposable.Create(() => StackPanelControls.Children.Remove(oneControl))
                            );
                        }));
                    }),
                selectedImageCoreProperty,
                Disposable.Create(() =>
                {
                    // The flag is set before the property is disposed, so a cell-path event that
                    // races with disposal returns early.
                    isDisposed = true;
                    imageSelectProperty.Dispose();
                })
            );

            static (UIElement uiElement, IDisposable binder) CreateSideBarControl(bool canUse, UIElement originalControl, IObserver<Unit> licenseWindowRequestObserver)
            {
                // Licensed controls need no wrapper and no extra binding.
                if (canUse)
                {
                    return (originalControl, Disposable.Empty);
                }
                // Both children share the grid's single cell, so the license notice is layered
                // over the original control and stretched vertically to cover it.
                var grid = new Grid();
                grid.Children.Add(originalControl);
                var licenseInfoControl = new ImageSideBarLicenseInfoControl
                { VerticalAlignment = VerticalAlignment.Stretch };
                grid.Children.Add(licenseInfoControl);
                // The notice's binding is returned so the caller disposes it together with the
                // control.
                return (grid, licenseInfoControl.Bind(licenseWindowRequestObserver));
            }
        }

        private static Dictionary<ImageFileProperty, string> GetFileSelectComboBoxItemName(
            ImageFileProperty[] imageBinds)
        {
            // When no file is a folder entry, the cell's display string is enough. Otherwise the
            // path from the root is appended after a slash to tell apart files under the same
            // cell. ToDictionary throws if the same file property appears twice.
            return imageBinds.All(i => !i.CellPath.IsFolder)
                ? imageBinds.ToDictionary(i => i, i => i.CellPath.GetDisplayString())
                : imageBinds.ToDictionary(i => i,
                    i => string.Join("/", i.CellPath.GetDisplayString(), i.DisplayFilePath.GetPathFromRoot()));
        }

        /// <summary>
        /// 選ばれたファイルが先頭のコントロールで選択できないとき、<br/>
        /// 選択できる最初のファイルに選択アイテムを変更する
        /// </summary>
        private static IDisposable BindSelectFileChange(
            SingleMultiSelectProperty<IImageSideBarControlSetting, IImageSideBarSelectSetting, ImageSideBarSelectSettingSingle, ImageSideBarSelectSettingMulti>
                selectorProperty,
            IReactiveProperty<ImageFileProperty> imageSelectProperty,
            ImageFileProperties imageBinds, 
            IReadonlyReactiveProperty<bool> showDifference)
        {
            // The first showDifference notification is skipped, so only later toggles, along with
            // layout changes, re-run the check.
            return new IObservable<Unit>[]
                {
                    selectorProperty.Selector.ValueChangedAsObservable().ToUnit(),
                    showDifference.ValueChangedAsObservable().Skip(1).ToUnit()
                }.Merge()
                .BindFromObservable(_ =>
                {
                    // Only the first control setting decides. With no settings, or when its binder
                    // has no file selector, nothing is watched.
                    var setting = selectorProperty.Selector.Value.ControlSettings.FirstOrDefault();
                    var fileSelector = setting is null ? null : ImageSideBarControlBinderFactory.ToControlBinder(setting).FileSelector;
                    // The check waits until the selected image's core properties are no longer
                    // processing, so a file is not judged on incomplete state.
                    return fileSelector is null
                        ? Disposable.Empty
                        : imageSelectProperty.Value.ImageCoreProperties.ValueChangedAsObservable()
                            .Where(i => !i.Processing).BindFromObservable(coreProperties =>
                            {
                                if (!fileSelector.CanSelect(coreProperties))
                                {
                                    // The flag limits the switch to one per failed check, even
                                    // though the core properties of all files may keep changing.
                                    var switched = false;
                                    return imageBinds.CorePropertiesChangedAsObservable().SubscribeWithCatch(images =>
                                    {
                                        if (switched)
                                        {
                                            return;
                                        }
                                        // Takes the first core properties in collection order that
                                        // the selector accepts, then maps them back to a file
                                        // property by matching both the cell path and the display
                                        // file path.
                                        var firstOrDefaultCore = images.FirstOrDefault(i => fileSelector.CanSelect(i));
                                        if (firstOrDefaultCore is not null)
                                        {
                                            var selectImage = imageBinds.FileProperties.FirstOrDefault(f =>
                                                f.CellPath.Equals(firstOrDefaultCore.CellPath) &&
                                                f.DisplayFilePath.Equals(firstOrDefaultCore.DisplayFilePath));
                                            if (selectImage is not null)
                                            {
                                                switched = true;
                                                imageSelectProperty.SetValue(selectImage);
                                            }
                                        }
                                    });
                                }

                                // When the selected file is acceptable, nothing is kept; otherwise
                                // the subscription above stays alive until the next check replaces
                                // it.
                                return Disposable.Empty;
                            });
                });
        }

        /// <summary>
        /// Decides how each created control is placed in the panel, depending on whether the layout
        /// is multi-unit.
        /// </summary>
        private interface IUnitControlFactory
        {
            UIElement CreateControl(UIElement original, IImageSideBarControlSetting setting);
        }

        private class UnitControlFactory : IUnitControlFactory
        {
            public UIElement CreateControl(UIElement original, IImageSideBarControlSetting setting) => original;
        }

        private class UnitControlFactoryWithHeader : IUnitControlFactory
        {
            public UIElement CreateControl(UIElement original, IImageSideBarControlSetting setting)
            {
                // The wrapper takes the setting's name and a newly created icon control as its
                // header.
                var multiUnitControl = new ImageSideBarMultiUnitControl();
                multiUnitControl.SetControl(original, setting.Name, setting.CreateIconControl());
                return multiUnitControl;
            }
        }
    }
}
