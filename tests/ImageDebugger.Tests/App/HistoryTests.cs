using System.Reflection;
using System.Runtime.CompilerServices;
using ControlExtensions;
using FolderTree;
using Serializer;
using Xunit;

namespace ImageDebugger.Tests.App;

public class HistoryTests
{
    // CompareRecoverSetting's constructor takes a RecoverWindowSetting (System.Windows.Size), which does not
    // compile on Linux; entries are made the way the deserializer makes them: no constructor, fields set.
    private static CompareRecoverSetting Entry(params string[] folders)
    {
        var entry = (CompareRecoverSetting)RuntimeHelpers.GetUninitializedObject(typeof(CompareRecoverSetting));
        typeof(CompareRecoverSetting).GetField("_recover", BindingFlags.NonPublic | BindingFlags.Instance)!
            .SetValue(entry, new FolderCompareBinderRecover(folders.Select(FolderCompareSetting.CreateDefault).ToArray(), null, null, null));
        return entry;
    }

    private static string[] Paths(RecoverHistoryList list) =>
        list.RecoverSettings.Select(s => string.Join("+", s.Recover.GetPaths())).ToArray();

    [Fact]
    public void AddNewPutsNewestFirstReplacesSamePathsAndKeepsTwenty()
    {
        var list = RecoverHistoryList.Empty.AddNew(Entry("/a")).AddNew(Entry("/b", "/c"));
        Assert.Equal(["/b+/c", "/a"], Paths(list));
        var again = Entry("/a");
        Assert.Same(again, list.AddNew(again).RecoverSettings[0]);
        Assert.Equal(["/a", "/b+/c"], Paths(list.AddNew(again)));
        // The same folders in another order are another comparison.
        Assert.Equal(["/c+/b", "/b+/c", "/a"], Paths(list.AddNew(Entry("/c", "/b"))));

        var full = Enumerable.Range(0, 25).Aggregate(RecoverHistoryList.Empty, (l, i) => l.AddNew(Entry("/f" + i)));
        Assert.Equal(Enumerable.Range(5, 20).Reverse().Select(i => "/f" + i), Paths(full));
    }

    // A whole CompareRecoverSetting cannot be serialized on Linux: its contract reaches RecoverWindowSetting
    // (System.Windows.Size), and every FolderCompareSetting reaches CompositeBindValues, whose known type
    // ImageRenderPosition holds a System.Windows.Point. The folder-compare members free of WPF types go
    // through the SerializableProperty that HistoryUpdater uses.
    [Fact]
    public void FolderCompareFilterAndFileSelectionAreSavedAndLoadedBack()
    {
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        var filter = SaveAndLoad(folder, new CompareGridFilterSetting([new("/b", false), new("/a", true)], "*.png",
            new SingleViewSetting(new CellPath("/a", true), new GridSplitRatio(0.3))), CompareGridFilterSetting.Empty);
        Assert.Equal([("/b", false), ("/a", true)], filter.CheckWithPaths.Select(c => (c.Path, c.Check)));
        Assert.Equal(("*.png", new CellPath("/a", true), new GridSplitRatio(0.3)),
            (filter.FilterText, filter.SingleViewSetting.SingleSelectedPath, filter.SingleViewSetting.SingleSplitRatio));
        // Empty keeps "no saved checks" (null), which the grid reads as "show every item".
        Assert.Null(SaveAndLoad(folder, CompareGridFilterSetting.Empty, null).CheckWithPaths);

        var key = new FolderOrFileNodeKey("/a/x.png", false, "x.png");
        var select = SaveAndLoad(folder, new FolderCompareSelectFiles([new(key)]), FolderCompareSelectFiles.Empty);
        Assert.Equal(key, Assert.Single(select.SelectedFiles).FolderOrFileNodeKey);
    }

    private static T SaveAndLoad<T>(string folder, T value, T defaultValue)
    {
        using (var property = new SerializableProperty<T>(folder, "history.json", defaultValue))
            property.Save(value);
        using var reloaded = new SerializableProperty<T>(folder, "history.json", defaultValue);
        return reloaded.Property.Value;
    }

    // Dropping missing folders while some remain cannot run here: the FolderCompareControlBinder it returns
    // loads PresentationCore.
    [Fact]
    public void RecoverWithNoFolderLeftThrowsCannotRecover()
    {
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        var nowAFile = Path.Combine(folder, "was-a-folder");
        File.WriteAllText(nowAFile, "");
        var gone = Path.Combine(folder, "gone");
        var recover = new FolderCompareBinderRecover([FolderCompareSetting.CreateDefault(gone), FolderCompareSetting.CreateDefault(nowAFile)], null, null, null);

        Assert.Throws<CannotRecoverException>(recover.RecoverBinder);
        Assert.Equal([gone, nowAFile], recover.GetPaths());
        Assert.Throws<CannotRecoverException>(new FileCompareBinderRecover([FileCompareSetting.CreateDefault(gone)], null, null, null).RecoverBinder);
    }
}
