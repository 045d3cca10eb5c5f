/*
 * Static helpers that bind the image footer, the thumbnail column and their context menus to
 * reactive show flags. Each returns one IDisposable that covers every binding it created. The
 * footer and thumbnail panels clear their children and build fresh controls and bindings whenever
 * the set of items or any item's show flag changes. Only the entries whose flag is on get a
 * control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Reactive;
using ControlExtensions;
using FileInterface;
using ImageInterface;
using ReactiveUtility;

namespace RenderImage;

public static class ImageFooterAndThumbnailBinder
{
    /// <summary>
    /// Works on two levels. The outer level reacts when the whole footer text list is replaced. The
    /// inner level merges every show flag of that list, so toggling any one of them rebuilds the
    /// footer. The footer row collapses to height 0 when no entry is visible.
    /// </summary>
    public static IDisposable BindImageFooterDisplay(ImageFooterProperty imageFooterProperty,
        DisplayImageProperty displayImageProperty, RowDefinition rowImageFooter, StackPanel stackPanelImageFooter,
        GridLength defaultFooterHeight)
    {
        return imageFooterProperty.AllTextProperty.ValueChangedAsObservable()
            .BindFromObservable(allFooterTextProperties =>
            {
                return new CompositeDisposable(
                    allFooterTextProperties.Select(p => p.ShowTextProperty.ShowProperty.ValueChangedAsObservable().ToUnit())
                        .Merge().BindFromObservable(_ =>
                        {
                            var visibleTextProperties = allFooterTextProperties
                                .Where(p => p.ShowTextProperty.ShowProperty.Value).ToArray();
                            rowImageFooter.Height = visibleTextProperties.Any()
                                ? defaultFooterHeight
                                : new GridLength(0);
                            // Cleared before re-adding, so rebuilds do not pile up elements left
                            // over from earlier rebuilds.
                            stackPanelImageFooter.Children.Clear();
                            return new CompositeDisposable(visibleTextProperties.Select(textGetter =>
                            {
                                var element = new ImageFooterElementControl();
                                stackPanelImageFooter.Children.Add(element);
                                var textProperty = textGetter.ImageTextGetter.GetImageText(displayImageProperty);
                                // The text property is added to the composite, so it is disposed
                                // along with its two subscriptions on the next rebuild or on
                                // teardown.
                                return new CompositeDisposable(
                                    textProperty.TextProperty.ValueChangedAsObservable().SubscribeWithCatch(
                                        valueText =>
                                        {
                                            // A null text collapses the element, and an empty
                                            // string is shown in its place.
                                            element.Visibility = (valueText != null).ToVisibleOrCollapse();
                                            element.ValueText = valueText ?? "";
                                        }),
                                    textGetter.ShowTextProperty.Name.ValueChangedAsObservable()
                                        .SubscribeWithCatch(name => { element.KeyName = name; }), textProperty);
                            }));
                        }));
            });
    }

    /// <summary>
    /// The "uncheck all" item clears every show flag. The settings menu is recreated from the
    /// current text list as checkable items tied to each entry's name and show flag, with 0 and a
    /// no-op callback passed as given.
    /// </summary>
    public static IDisposable BindImageFooterContextMenu(ImageFooterProperty imageFooterProperty,
        MenuItem contextMenuImageFooterSetting, MenuItem contextMenuFooterUnCheckAll)
    {
        return new CompositeDisposable(
            contextMenuFooterUnCheckAll.ClickAsObservable().SubscribeWithCatch(_ =>
            {
                imageFooterProperty.UnCheckAllShow();
            }),
            imageFooterProperty.AllTextProperty.ValueChangedAsObservable()
                .BindFromObservable(allText =>
                    ShowTextMenuFactory.CreateMenuAndBind(contextMenuImageFooterSetting,
                        allText.Select(p => p.ShowTextProperty)
                            .Select(p => (IMenuItemFactory)new CheckableMenuItemFactory(p.Name,
                                p.ShowProperty)).ToArray(), 0, _ => { }))
        );
    }

    public static IDisposable BindThumbnailDisplay(ImageFileViewProperties imageFileViewProperties,
        DisplayImageProperty displayImageProperty,
        StackPanel stackPanelThumbnail, Grid gridColumnSplit, Grid gridImage,
        ThumbnailStatusListControlFactory thumbnailStatusListControlFactory)
    {
        var imageThumbnailProperty = imageFileViewProperties.SideBarProperty.ImageThumbnailProperty;
        // Fixed thumbnail kinds in a fixed order (region image, histogram, status list). This
        // array order decides their top-to-bottom order in the stack panel.
        var propertyAndFactories = new[]
        {
            new KeyValuePair<ImageShowTextProperty, IThumbnailControlFactory>(
                imageThumbnailProperty.ShowImageWithCurrentRoiProperty, new ThumbnailRegionImageControlFactory()),
            new KeyValuePair<ImageShowTextProperty, IThumbnailControlFactory>(
                imageThumbnailProperty.ShowHistogramProperty, new ThumbnailHistogramControlFactory()),
            new KeyValuePair<ImageShowTextProperty, IThumbnailControlFactory>(
                imageThumbnailProperty.ShowStatusListProperty, thumbnailStatusListControlFactory)
        };
        return new CompositeDisposable(
            propertyAndFactories.Select(p => p.Key.ShowProperty.ValueChangedAsObservable().ToUnit()).Merge()
                .BindFromObservable(
                    _ =>
                    {
                        var visibleFactories = propertyAndFactories
                            .Where(p => p.Key.ShowProperty.Value).Select(p => p.Value).ToArray();
                        stackPanelThumbnail.Children.Clear();
                        // A fresh property per rebuild, holding whether any thumbnail is shown.
                        // The column split binder uses it, and it is disposed with the rebuild's
                        // composite.
                        var anyThumbnailVisible = new ReactiveProperty<bool>(visibleFactories.Any());
                        return new CompositeDisposable(
                            GridSplitBinder.BindGridColumnSplit(imageThumbnailProperty.ThumbnailRatio,
                                anyThumbnailVisible, new NullReadonlyReactiveProperty<bool>(true),
                                gridColumnSplit, gridImage),
                            BindThumbnailControl(imageFileViewProperties, displayImageProperty,
                                visibleFactories,
                                stackPanelThumbnail),
                            anyThumbnailVisible);
                    }));
    }

    private static IDisposable BindThumbnailControl(ImageFileViewProperties imageFileViewProperties,
        DisplayImageProperty displayImageProperty,
        IThumbnailControlFactory[] factories,
        StackPanel stackPanelThumbnail)
    {
        // With no visible thumbnails, no control is added and there is nothing to dispose.
        if (!factories.Any()) return Disposable.Empty;
        return new CompositeDisposable(factories.Select(f =>
        {
            var (control, bind) =
                f.CreateControlAndBind(displayImageProperty, imageFileViewProperties);
            control.Margin = new Thickness(5, 0, 5, 20);
            stackPanelThumbnail.Children.Add(control);
            // The control goes into the panel, and only its binding is returned, so disposing the
            // composite ends the bindings but leaves removal of the controls to the next Clear.
            return bind;
        }).ToArray());
    }


    /// <summary>
    /// Binds each context menu item's check state to one thumbnail kind's show flag. These are the
    /// same flags that BindThumbnailDisplay watches.
    /// </summary>
    public static IDisposable BindThumbnailContextMenu(ImageThumbnailProperty property,
        MenuItem contextMenuThumbnailFullImageWithRegion,
        MenuItem contextMenuThumbnailHistogram, MenuItem contextMenuThumbnailStatistics)
    {
        return new CompositeDisposable(
            contextMenuThumbnailFullImageWithRegion.ToCheckable().BindCheckable(property
                .ShowImageWithCurrentRoiProperty.ShowProperty),
            contextMenuThumbnailHistogram.ToCheckable().BindCheckable(property.ShowHistogramProperty.ShowProperty),
            contextMenuThumbnailStatistics.ToCheckable().BindCheckable(property.ShowStatusListProperty.ShowProperty));
    }
}
