/*
 * Contract for building a side bar control from the selected file, the selected image and the view
 * properties, returning the control with a disposable binding, and for exposing its file selector.
 */
using System;
using System.Windows;
using ControlExtensions;
using FileInterface;
using ImageInterface;
using ReactiveUtility;

namespace RenderImage;

public interface IImageSideBarControlBinder
{
    (UIElement control, IDisposable ControlBind) CreateControlAndBind(ImageFileProperty selectedFile,
        IReadonlyReactiveProperty<ImageCoreProperties> selectedImage, ImageFileProperties imageFileProperties,
        ImageFileViewProperties imageFileViewProperties, IImageSideBarControlSetting[] showSettings, SideBarLayoutSelector layoutSelector);

    IImageSideBarControlFileSelector FileSelector { get; }
}
