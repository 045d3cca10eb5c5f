/*
 * Creates the content property for one grid cell. Its load function picks text or image handling
 * by what the key's path holds.
 */
using ImageInterface;
using OpenCvSharp;
using FolderTree;
using ReactiveUtility;
using System;
using FileInterface;
using RenderImage;
using System.IO;

namespace ImageDebugger
{
    public static class FileContentPropertyFactory
    {
        public static FileContentLoadProperty CreateFileContentProperty(CellPath cellPath, DisplayFilePath displayFilePath, FolderOrFileNodeKey key, FileAndSettings fileAndSettings, FileViewProperty fileViewProperty, IReadonlyReactiveProperty<IFileContentProperty> referenceProperty, Func<string, IContentPosition> getBindValue)
        {
            var imageFilePaths = new ImageFilePaths(cellPath, displayFilePath);

            // Folders give an empty text property. Files are first read with OpenCV unchanged; an
            // empty Mat means no image could be read, so the mat is disposed and the whole file is
            // read as text. Otherwise the image property receives the mat, and the per-file
            // setting and render position fall back to their defaults when missing or of another
            // type.
            return new FileContentLoadProperty(imageFilePaths.DisplayFilePath, () =>
            {
                if (key.IsFolder)
                {
                    return new TextFileProperty("");
                }

                var mat = new MatWrapper(OpenCvSharp.Cv2.ImRead(key.Path, ImreadModes.Unchanged));
                if (mat.Empty())
                {
                    mat.Dispose();
                    return new TextFileProperty(File.ReadAllText(key.Path));
                }

                var fileSetting = fileAndSettings.GetFileSetting(key) as ImageFileSetting ?? ImageFileSetting.Empty;
                var imageRenderPosition = getBindValue.Invoke(ImageFileProperty.ImageFileContentTypeName) as ImageRenderPosition ?? ImageRenderPosition.Default;
                return new ImageFileProperty(
                    imageFilePaths,
                    mat,
                    fileSetting,
                    fileViewProperty.ImageFileViewProperties,
                    fileViewProperty.FileFolderLayoutProperty,
                    fileViewProperty.ShowDifference,
                    referenceProperty,
                    imageRenderPosition);
            }, key);
        }
    }
}
