/*
 * Builds a status list thumbnail whose bindings nest in three levels. First comes the parameter
 * selector from the display image, then the ROI selector from the side bar. Last, a summary list
 * property is made for each ROI selector, and the control shows it with the original image type
 * and a copy menu item. The grid and menus given at construction also let the grid tie the status
 * list menus' visibility to this control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reactive.Disposables;
using ControlExtensions;
using FileInterface;
using ImageInterface;

namespace RenderImage
{
    public class ThumbnailStatusListControlFactory : IThumbnailControlFactory
    {
        /// <summary>
        /// These are shared by every control this factory creates, so each control's binding uses
        /// the same grid and menu items.
        /// </summary>
        private readonly Grid _gridEntire;
        private readonly FrameworkElement[] _statusListMenus;
        private readonly MenuItem _copyStatusListMenuItem;

        public ThumbnailStatusListControlFactory(Grid gridEntire, FrameworkElement[] statusListMenus, MenuItem copyStatusListMenuItem)
        {
            _gridEntire = gridEntire;
            _statusListMenus = statusListMenus;
            _copyStatusListMenuItem = copyStatusListMenuItem;
        }
        
        public (Control control, IDisposable binder) CreateControlAndBind(DisplayImageProperty displayImageProperty,
            ImageFileViewProperties imageFileViewProperties)
        {
            ImageStatusListControl control = new ImageStatusListControl();

            return (control, new CompositeDisposable(OriginalDifferenceParameterSelectorFactory.BindFromDifference(displayImageProperty,
                    selector =>
                    {
                        Sharable<IRoiValueSelectProperty<ImageSummaryList>> imageSummaries = selector.GetImageSummariesProperty(displayImageProperty);

                        return OriginalDifferenceParameterSelectorFactory.BindFromRoiSelector(selector.GetRoiSelectorProperty(imageFileViewProperties.SideBarProperty).RoiSelectorProperty,
                        roiSelector =>
                        {
                            // Each summary list property is owned by its ROI binding and disposed
                            // along with the control binding.
                            var imageSummaryListProperty = roiSelector.CreateSummaryListProperty(imageSummaries);

                            return new CompositeDisposable(
                                control.Bind(imageSummaryListProperty, displayImageProperty.OriginalRenderImageProperty.ImageTypeConverter.GetImageType(), _copyStatusListMenuItem)
                                , imageSummaryListProperty);
                        });
                    })
                ,
                _gridEntire.BindContextMenuVisibility(control, _statusListMenus)));
        }
    }
}
