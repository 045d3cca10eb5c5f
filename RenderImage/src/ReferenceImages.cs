/*
 * Supplies named reference images from the current reference file to image processing. If
 * processing on that file is still running, the call polls in 100-microsecond steps until it ends,
 * checking the token between steps. It then reads the image from the processing result.
 */
using System.Threading;
using FileInterface;
using ImageInterface;
using ImageProcessScript;
using ReactiveUtility;

namespace RenderImage
{
    public class ReferenceImages : IReferenceImages
    {
        private readonly IReadonlyReactiveProperty<IFileContentProperty> _referenceProperty;

        public ReferenceImages(IReadonlyReactiveProperty<IFileContentProperty> referenceProperty)
        {
            _referenceProperty = referenceProperty;
        }

        public MatWrapper GetImage(string imageName, CancellationToken token)
        {
            // Fails when no reference is loaded, or when the loaded content is not an image file.
            if (_referenceProperty.Value is not ImageFileProperty fileContent)
            {
                throw new InvalidOperationException("No Reference");
            }

            var imageCoreProperty = fileContent.ImageCoreProperties;
            while (imageCoreProperty.Value.Processing)
            {
                // CancellationToken.None's handle is never signalled, so this wait always lasts
                // the full timeout. Cancellation is only noticed on the next line, between waits.
                CancellationToken.None.WaitHandle.WaitOne(TimeSpan.FromMicroseconds(100));
                token.ThrowIfCancellationRequested();
            }

            return imageCoreProperty.Value.ImageProcessResult.GetReferenceImage(imageName);
        }
    }
}
