/*
 * Builds FolderTreeProperty over a temp folder and checks the listing order, the filtering and
 * which items count as selected under each select mode. A missing root must throw.
 */
using FolderTree;
using ReactiveUtility;
using TextFilter;
using Xunit;

namespace ImageDebugger.Tests.FolderTree;

public class FolderTreePropertyTests
{
    /// <summary>
    /// File names mix case and are numbered so that natural order (1, 2, 10) differs from ordinal
    /// order. Each of the two subfolders holds one file.
    /// </summary>
    private static string MakeFolder()
    {
        var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Root");
        foreach (var folder in new[] { "sub10", "sub2" }) Directory.CreateDirectory(Path.Combine(root, folder));
        foreach (var file in new[] { "img10.png", "IMG2.png", "img1.png", "sub10/a.png", "sub2/b.png" })
            File.WriteAllText(Path.Combine(root, file), "");
        return root;
    }

    [Fact]
    public void ListsFilesThenFoldersInNaturalOrderAndSelectsAllFiltered()
    {
        var root = MakeFolder();
        using var mode = new ReactiveProperty<IFileSelectMode>(new AllSelectMode());
        using var tree = new FolderTreeProperty(root, [], "", mode);

        // Files come before folders. Numbers sort by value and case is ignored, giving img1, IMG2,
        // img10. Each folder's files follow it, and their display names are indented by two
        // spaces.
        Assert.Equal(["img1.png", "IMG2.png", "img10.png", "sub2", "  b.png", "sub10", "  a.png"],
            tree.AllItems.Select(i => i.GetDisplayName()));
        Assert.Equal([false, false, false, true, false, true, false], tree.AllItems.Select(i => i.IsFolder));
        Assert.Equal(Path.Combine(root, "sub2", "b.png"), tree.AllItems[4].Path);
        // In all mode with empty filter text, every listed item is selected.
        Assert.Equal(tree.AllItems, tree.EffectiveSelectedItems.Value);
    }

    [Fact]
    public void FilterTextAndSelectModesDecideTheEffectiveSelection()
    {
        var root = MakeFolder();
        // The stored selection names one file that exists and one that does not.
        var stored = new[] { "IMG2.png", "gone.png" }.Select(n =>
            new FileInFolderCompareSetting(new FolderOrFileNodeKey(Path.Combine(root, n), false, n))).ToArray();
        using var mode = new ReactiveProperty<IFileSelectMode>(new ManualSelectMode());
        // The filter "img 1" needs both words, so it keeps img1 and img10 but not IMG2.
        using var tree = new FolderTreeProperty(root, stored, "img 1", mode);

        Assert.Equal(["img1.png", "img10.png"], tree.FilteredItems.Value.Select(i => i.Header));
        // The stored file that is gone is dropped; the manual pick stays though the filter hides it.
        Assert.Equal(["IMG2.png"], tree.EffectiveSelectedItems.Value.Select(i => i.Header));

        // After a switch to all mode, the selection becomes exactly the filtered items.
        mode.SetValue(new AllSelectMode());
        Assert.Equal(["img1.png", "img10.png"], tree.EffectiveSelectedItems.Value.Select(i => i.Header));

        // Setting FilteredItems directly also drives the selection. "sub" keeps the two folders
        // but not their files, whose display names lack it.
        var filter = new TextFilterExecutor("sub");
        tree.FilteredItems.SetValue(tree.AllItems.Where(i => filter.GetBool(i.GetDisplayName())).ToArray());
        Assert.Equal(["sub2", "sub10"], tree.EffectiveSelectedItems.Value.Select(i => i.Header));
    }

    [Fact]
    public void MissingFolderThrows()
    {
        using var mode = new ReactiveProperty<IFileSelectMode>(new AllSelectMode());
        // A root folder that does not exist throws at construction.
        Assert.Throws<DirectoryNotFoundException>(() =>
            new FolderTreeProperty(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), [], "", mode));
    }
}
