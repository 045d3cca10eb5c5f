/*
 * Contract for a thumbnail control factory that returns the control and a disposable ending its
 * bindings.
 */
using System;
using System.Windows.Controls;
using FileInterface;
using ImageInterface;

namespace RenderImage
{
    public interface IThumbnailControlFactory
    {
        (Control control, IDisposable binder) CreateControlAndBind(DisplayImageProperty displayImageProperty, ImageFileViewProperties imageFileViewProperties);
    }
}
