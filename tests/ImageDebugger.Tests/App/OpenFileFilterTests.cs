/*
 * Checks, by reflection, the file-dialog filter string the app builds: image types come first,
 * then all files.
 */
using Xunit;

namespace ImageDebugger.Tests.App;

public class OpenFileFilterTests
{
    [Fact]
    public void OpenFilesFilterOffersTheImageTypesThenAllFiles()
    {
        // ImageFileOpenSettings is internal to the app.
        var filter = (string)typeof(HistoryUpdater).Assembly.GetType("ImageDebugger.ImageFileOpenSettings")!
            .GetMethod("GetImageFileFilter")!.Invoke(null, null)!;
        // Four parts split on '|' make two label and pattern pairs, and the first pattern joins
        // its extensions with ';'.
        var parts = filter.Split('|');
        Assert.Equal(["Image Files", "All Files", "*.*"], [parts[0], parts[2], parts[3]]);
        Assert.Equal(4, parts.Length);
        Assert.Equal(["*.bmp", "*.png", "*.jpg", "*.jpeg", "*.tiff", "*.tif"], parts[1].Split(';', StringSplitOptions.RemoveEmptyEntries));
    }
}
