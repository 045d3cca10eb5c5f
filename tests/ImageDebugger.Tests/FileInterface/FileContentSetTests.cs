using ControlExtensions;
using FileInterface;
using FolderTree;
using ImageInterface;
using Xunit;

namespace ImageDebugger.Tests.FileInterface;

public class FileContentSetTests
{
    private class Position : IContentPosition;

    private static FolderOrFileNodeKey Key(string name) => new("/f/" + name, false, name);

    [Fact]
    public void FilesWithoutAPositionOfTheirOwnKeepTheSavedOnes()
    {
        Position saved0 = new(), saved1 = new(), saved2 = new();
        var savedPositions = new CompositeBindValues([.. new[] { saved0, saved1, saved2 }.Select(p => new Dictionary<string, IContentPosition> { { "ImageFileProperty", p } })]);
        // Not disposed: the late loader wakes on it after the test ends.
        var gate = new ManualResetEventSlim();
        // Without a context the result is published from the worker; xunit's context would queue it
        // behind whatever other tests hold its threads.
        SynchronizationContext.SetSynchronizationContext(null);
        var set = new FileContentPropertySet(CellPath.Empty,
        [
            new FileContentLoadProperty(null!, () => new TextFileProperty("hello"), Key("a.txt")),
            new FileContentLoadProperty(null!, () => { gate.Wait(); return new TextFileProperty("late"); }, Key("b.txt")),
        ], new DisposableList<FileReferenceProperty>([]), savedPositions);
        Assert.True(SpinWait.SpinUntil(() => set.FileContentProperties[0].ContentProperty.Value is TextFileProperty, 5000));
        Assert.IsType<LoadingFileContentProperty>(set.FileContentProperties[1].ContentProperty.Value);

        // A text file has no position, a loading file none yet, and index 2 has no file at all.
        var positions = set.GetCurrentCompositeBindValues();
        Assert.Equal(3, positions.Count);
        Assert.Equal([saved0, saved1, saved2], Enumerable.Range(0, 3).Select(i => positions.GetSingleBindValue("ImageFileProperty", i)));
        Assert.Null(positions.GetSingleBindValue("ImageFileProperty", 3));
        Assert.Null(set.GetCurrentFileSettings().GetFileSetting(Key("a.txt")));

        set.Dispose();
        gate.Set();
    }

    [Fact]
    public void MergedSettingsKeepBothAndTheNewerWins()
    {
        ImageFileSetting older = ImageFileSetting.Empty, newer = ImageFileSetting.Empty, other = ImageFileSetting.Empty;
        var merged = new FileAndSettings(new() { { Key("a.png"), older }, { Key("c.png"), other } })
            .Merge(new FileAndSettings(new() { { Key("a.png"), newer } }));

        Assert.Same(newer, merged.GetFileSetting(Key("a.png")));
        Assert.Same(other, merged.GetFileSetting(Key("c.png")));
        Assert.Null(merged.GetFileSetting(Key("b.png")));
    }
}
