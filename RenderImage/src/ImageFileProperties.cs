/*
 * Wraps a set of image file properties and turns their individual core-property changes into
 * snapshots of all of them taken together.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using ImageInterface;
using ReactiveUtility;

namespace RenderImage
{
    public class ImageFileProperties
    {
        private readonly ImageFileProperty[] _fileProperties;

        public ImageFileProperties(ImageFileProperty[] fileProperties)
        {
            _fileProperties = fileProperties;
        }

        public ImageFileProperty[] FileProperties => _fileProperties;

        /// <summary>
        /// A snapshot is emitted only when no file is processing and it differs from the last one.
        /// For example, if the first of two files finishes while the second is still processing,
        /// the snapshot is dropped, and the next one is emitted when the second file finishes.
        /// </summary>
        public IObservable<ImageCoreProperties[]> CorePropertiesChangedAsObservable() =>
            _fileProperties
                .Select(f => f.ImageCoreProperties.ValueChangedAsObservable().Where(i => !i.Processing))
                .Merge()
                .Select(_ => _fileProperties.Select(f => f.ImageCoreProperties.Value).ToArray())
                .Where(properties => properties.All(p => !p.Processing))
                .DistinctUntilChanged(new ArrayEqualityComparer<ImageCoreProperties>());
    }
}
