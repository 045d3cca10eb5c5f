/*
 * Copies the current display image into a WPF Image control on every display-update notification,
 * converting its OpenCV Mat to a BitmapSource.
 */
using ControlExtensions;
using ImageInterface;
using OpenCvSharp.WpfExtensions;
using System;
using System.Reactive;
using System.Windows.Controls;

namespace RenderImage;

public static class DisplayImageBinder {
    
    public static IDisposable BindDisplayImage(this Image imageControl, DisplayImageProperty displayImageProperty) {
        return displayImageProperty.DisplayImageUpdatedAsObservable().SubscribeWithCatch(_ => {
            var displayImage = displayImageProperty.GetCurrentImage().U8C3DisplayImage;
            // A null U8C3 image leaves the control's existing Source in place rather than clearing
            // it.
            if (displayImage is not null) {
                imageControl.Source = displayImage.Mat.ToBitmapSource();
            }
        });
    }

}
