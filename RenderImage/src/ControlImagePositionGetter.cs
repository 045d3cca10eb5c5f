/*
 * Places an image in a canvas at a uniform scale and centers it, based on the canvas's current
 * actual size. So the result depends on layout having run. Example: a 400x200 canvas with a
 * 100x100 image gives scale 2, left-top (100, 0) and a pixel size of 2x2.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using OpenCvSharp;

namespace RenderImage;

public class ControlImagePositionGetter(OpenCvSharp.Size imageSize, Canvas canvas)
{
    public OpenCvSharp.Size ImageSize => imageSize;

    public ControlImagePosition GetCurrentControlImagePosition()
    {
        var controlSize = new System.Windows.Size(canvas.ActualWidth, canvas.ActualHeight);
        
        var scaleX = controlSize.Width / imageSize.Width;
        var scaleY = controlSize.Height / imageSize.Height;
        // Taking the smaller scale keeps the aspect ratio and fits the whole image; the other axis
        // gets centered margins.
        var scale = Math.Min(scaleX, scaleY);

        var imageControlPositionSize = new System.Windows.Size(imageSize.Width * scale, imageSize.Height * scale);

        var leftTopX = (controlSize.Width - imageControlPositionSize.Width) / 2;
        var leftTopY = (controlSize.Height - imageControlPositionSize.Height) / 2;

        var pointSizeInControlWidth = scale;

        return new ControlImagePosition(new System.Windows.Point(leftTopX, leftTopY), new System.Windows.Size(pointSizeInControlWidth, pointSizeInControlWidth));
    }
}
