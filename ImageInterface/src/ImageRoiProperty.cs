/*
 * Holds the image's current ROI rectangle as a reactive property, wrapped for dumping under the
 * display file's path. It also checks whether that ROI covers the whole image.
 */
using System;
using OpenCvSharp;
using ReactiveUtility;

namespace ImageInterface;

public class ImageRoiProperty : IDisposable
{
    private readonly Size _size;
    private readonly IReactiveProperty<Rect> _roiProperty;

    public ImageRoiProperty(Size size, DisplayFilePath displayFilePath)
    {
        _size = size;
        // Starts as a 0x0 rect at the origin, so IsFullSize stays false until a ROI is set, unless
        // the image itself is 0x0.
        _roiProperty = new ReactivePropertyDumpWrapper<Rect>(new ReactiveProperty<Rect>(new Rect(new Point(0,0), new Size(0,0))), displayFilePath.GetPathFromRoot(), false);
    }

    public bool IsFullSize()
    {
        // Needs an exact match, e.g. (0,0) with size 640x480 for a 640x480 image.
        return _roiProperty.Value.Equals(new Rect(new Point(0, 0), _size));
    }
        
    public IReactiveProperty<Rect> RoiProperty
    {
        get { return _roiProperty; }
    }

    public void Dispose()
    {
        _roiProperty.Dispose();
    }
}
