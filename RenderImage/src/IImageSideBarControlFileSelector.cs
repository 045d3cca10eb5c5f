/*
 * Contract deciding whether an image can be selected and whether it should be.
 */
using ImageInterface;

namespace RenderImage;

public interface IImageSideBarControlFileSelector
{
    bool CanSelect(ImageCoreProperties imageBind);
    bool ShouldSelect();
}
