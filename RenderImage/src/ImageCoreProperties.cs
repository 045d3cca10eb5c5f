/*
 * Holds the state behind one displayed image and exposes it through read-only members: render and
 * display properties, a shared chart-values source, processing status and result, and the cell and
 * display file paths. It creates its own synchronize property from the default position.
 * Processing and ErrorMessage are read from the status object on every access. Dispose releases
 * the members it holds except the status object and the two paths.
 */
using Chart;
using FolderTree;
using ImageInterface;
using ImageProcessScript;
using ReactiveUtility;
using System;

namespace RenderImage
{
    public class ImageCoreProperties : IDisposable
    {
        private readonly RenderImageProperty _renderImageProperty;
        private readonly DisplayImageProperty _displayImageProperty;
        private readonly Sharable<IReadonlyReactiveProperty<ChartValuesProperty>> _chartValuesFileProperty;
        private readonly ImageProcessStatus _imageProcessStatus;
        private readonly ImageProcessResult _imageProcessResult;
        private readonly CellPath _cellPath;
        private readonly DisplayFilePath _displayFilePath;

        private readonly ImageRenderSynchronizeProperty _imageRenderSynchronizeProperty;

        public ImageCoreProperties(
            RenderImageProperty renderImageProperty,
            DisplayImageProperty displayImageProperty,
            Sharable<IReadonlyReactiveProperty<ChartValuesProperty>> chartValuesFileProperty,
            ImageRenderPosition defaultPosition,
            ImageFilePaths imageFilePaths,
            ImageProcessStatus imageProcessStatus,
            ImageProcessResult imageProcessResult)
        {
            _renderImageProperty = renderImageProperty;
            _displayImageProperty = displayImageProperty;
            _chartValuesFileProperty = chartValuesFileProperty;
            _imageProcessStatus = imageProcessStatus;
            _imageProcessResult = imageProcessResult;

            // Only the cell path and the display path are kept from imageFilePaths.
            _cellPath = imageFilePaths.CellPath;
            _displayFilePath = imageFilePaths.DisplayFilePath;

            // This instance creates the synchronize property, so its own Dispose releases it.
            _imageRenderSynchronizeProperty = new ImageRenderSynchronizeProperty(defaultPosition);
        }

        public RenderImageProperty RenderImageProperty
        {
            get
            {
                return _renderImageProperty;
            }
        }

        public DisplayImageProperty DisplayImageProperty
        {
            get
            {
                return _displayImageProperty;
            }
        }

        /// <summary>
        /// Each call asks the Sharable for a new property rather than returning a stored one.
        /// </summary>
        public IReadonlyReactiveProperty<ChartValuesProperty> CreateChartValuesFileProperty() => _chartValuesFileProperty.CreateProperty();

        public ImageRenderSynchronizeProperty ImageRenderSynchronizeProperty => _imageRenderSynchronizeProperty;

        public CellPath CellPath => _cellPath;

        public DisplayFilePath DisplayFilePath => _displayFilePath;

        public bool Processing => _imageProcessStatus.Processing;

        public string ErrorMessage => _imageProcessStatus.ErrorMessage;

        public ImageProcessResult ImageProcessResult => _imageProcessResult;

        /// <summary>
        /// The processing status and both paths are not disposed here.
        /// </summary>
        public void Dispose()
        {
            _displayImageProperty.Dispose();
            _renderImageProperty.Dispose();
            _chartValuesFileProperty.Dispose();
            _imageRenderSynchronizeProperty.Dispose();
            _imageProcessResult.Dispose();
        }
    }
}
