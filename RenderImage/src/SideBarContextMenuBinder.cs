/*
 * Wires two side bar context menu items. A click on either pushes a matching side bar setting to
 * the show-request observer. The difference color map item is enabled according to the difference
 * image. Both subscriptions sit in one disposable, which the caller disposes to unhook them.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Reactive;
using ControlExtensions;
using FileInterface;
using ImageInterface;

namespace RenderImage
{
    public static class SideBarContextMenuBinder
    {
        public static IDisposable BindSideBarMenu(IObserver<IImageSideBarControlSetting> imageSideBarShowRequest, DisplayImageProperty displayImageProperty,
            MenuItem contextMenuBrightnessRange, MenuItem contextMenuDifferenceColorMap)
        {
            return new CompositeDisposable(
                contextMenuBrightnessRange.ClickAsObservable()
                    .Select(_ => (IImageSideBarControlSetting) new ImageSideBarControlSettingBrightnessRange())
                    .Merge(contextMenuDifferenceColorMap.ClickAsObservable()
                        .Select(_ => (IImageSideBarControlSetting) new ImageSideBarControlSettingDifferenceColorMap()))
                    .SubscribeWithCatch(imageSideBarShowRequest.OnNext),
                displayImageProperty.DifferenceImageProperty.ValueChangedAsObservable()
                    .SubscribeWithCatch(v => contextMenuDifferenceColorMap.IsEnabled = v != null));
        }
    }
}
