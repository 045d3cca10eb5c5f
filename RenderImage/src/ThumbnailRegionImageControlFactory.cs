/*
 * Builds a full-image-with-region thumbnail control and returns it with the disposable from
 * binding it to the display image property.
 */
using System;
using System.Windows.Controls;
using FileInterface;
using ImageInterface;

namespace RenderImage
{
    public class ThumbnailRegionImageControlFactory : IThumbnailControlFactory
    {
        public (Control control, IDisposable binder) CreateControlAndBind(DisplayImageProperty displayImageProperty,
            ImageFileViewProperties imageFileViewProperties)
        {
            FullImageWithRegionControl control = new FullImageWithRegionControl();

            return (control, control.Bind(displayImageProperty));
        }
    }
}
