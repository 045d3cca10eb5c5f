/*
 * Holds a cell path and a display file path that are set once by the constructor and exposed
 * read-only.
 */
using FolderTree;
using ImageInterface;

namespace RenderImage
{
    public class ImageFilePaths
    {
        private readonly CellPath _cellPath;
        private readonly DisplayFilePath _displayFilePath;

        public ImageFilePaths(CellPath cellPath, DisplayFilePath displayFilePath)
        {
            _cellPath = cellPath;
            _displayFilePath = displayFilePath;
        }

        public CellPath CellPath => _cellPath;

        public DisplayFilePath DisplayFilePath => _displayFilePath;
    }
}
