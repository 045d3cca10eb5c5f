/*
 * Checks that the text filter splits on spaces and needs each word, in any case, somewhere in the
 * name.
 */
using TextFilter;
using Xunit;

namespace ImageDebugger.Tests.FolderTree;

public class TextFilterExecutorTests
{
    [Fact]
    public void EveryWordMustOccurIgnoringCase()
    {
        var filter = new TextFilterExecutor(" IMG  10 ");
        Assert.True(filter.GetBool("    img10_Left.png"));
        Assert.True(filter.GetBool("10 - Img.bmp"));
        Assert.False(filter.GetBool("img2.png"));
        // "photo10" holds 10 but not img, so it fails.
        Assert.False(filter.GetBool("photo10.png"));
    }

    [Fact]
    public void EmptyTextLetsEveryNamePass()
    {
        // Null, empty and blank text all give a filter with no words.
        foreach (var text in new[] { null, "", "   " })
            Assert.True(new TextFilterExecutor(text).GetBool("anything.png"));
    }
}
