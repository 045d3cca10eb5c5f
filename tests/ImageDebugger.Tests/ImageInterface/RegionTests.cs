/*
 * Checks RegionDecider, which turns a region type and a rectangle into the actual region and the
 * sub-image that region cuts out, and RegionSetting, its saved form. A point region shrinks to one
 * pixel. A rectangle keeps its size but is clipped when the sub-image is cut. A dictionary of
 * settings keyed by RegionKey must survive a DataContract round trip.
 */
using System.Runtime.Serialization;
using ImageInterface;
using OpenCvSharp;
using Xunit;

namespace ImageDebugger.Tests.ImageInterface;

[Trait("Needs", "OpenCv")]
public class RegionTests
{
    // 4 wide, 3 high; each pixel holds 10 * y + x.
    private static MatWrapper MakeImage() =>
        new(Mat.FromPixelData(3, 4, MatType.CV_8UC1, Enumerable.Range(0, 12).Select(i => (byte)(10 * (i / 4) + i % 4)).ToArray()));

    /// <summary>
    /// Flattens the cut-out row by row; an empty sub-image gives an empty array.
    /// </summary>
    private static byte[] SubPixels(RegionDecider decider, MatWrapper image)
    {
        using var sub = decider.GetSubMat(image);
        return sub.Empty() ? [] : Enumerable.Range(0, sub.Height).SelectMany(y => Enumerable.Range(0, sub.Width).Select(x => sub.Mat.At<byte>(y, x))).ToArray();
    }

    [Fact]
    public void ActualRoiAndSubImageForPointRectangleAndOutside()
    {
        using var image = MakeImage();

        var point = new RegionDecider(new RegionTypePoint(), new Rect(2, 1, 5, 5));
        // A point keeps only the top-left corner, as a 1x1 region.
        Assert.Equal(new Rect(2, 1, 1, 1), point.GetActualRoi());
        Assert.Equal(new byte[] { 12 }, SubPixels(point, image));

        var rectangle = new RegionDecider(new RegionTypeRoi(), new Rect(1, 1, 2, 2));
        Assert.Equal(new Rect(1, 1, 2, 2), rectangle.GetActualRoi());
        Assert.Equal(new byte[] { 11, 12, 21, 22 }, SubPixels(rectangle, image));

        // A region reaching past the edge is clipped; one wholly outside is empty.
        var pastEdge = point.ChangeType(new RegionTypeRoi());
        // GetActualRoi keeps the rectangle as it reaches past the edge; only GetSubMat clips it,
        // to columns 2..3 and rows 1..2.
        Assert.Equal(new Rect(2, 1, 5, 5), pastEdge.GetActualRoi());
        Assert.Equal(new byte[] { 12, 13, 22, 23 }, SubPixels(pastEdge, image));
        // (10,10) lies wholly outside the 4x3 image.
        Assert.Empty(SubPixels(rectangle.ChangeRoi(new Rect(10, 10, 2, 2)), image));
    }

    [Fact]
    public void RegionSettingsRoundTripThroughSettingsFile()
    {
        var regions = new Dictionary<RegionKey, RegionSetting>
        {
            { RegionKey.FromIndex(0), new RegionDecider(new RegionTypeRoi(), new Rect(1, 2, 3, 4)).ToSetting() },
            { RegionKey.FromIndex(1), new RegionDecider(new RegionTypePoint(), new Rect(5, 6, 1, 1)).ToSetting() }
        };

        var serializer = new DataContractSerializer(regions.GetType());
        using var stream = new MemoryStream();
        serializer.WriteObject(stream, regions);
        stream.Position = 0;
        var loaded = (Dictionary<RegionKey, RegionSetting>)serializer.ReadObject(stream)!;

        var second = loaded[RegionKey.FromIndex(1)].ToRegionDecider();
        // Index 1 shows as number 2, so Number counts from one.
        Assert.Equal(2, RegionKey.FromIndex(1).Number);
        // The concrete region type must come back, not just the rectangle.
        Assert.IsType<RegionTypePoint>(second.RegionType);
        Assert.Equal(new Rect(5, 6, 1, 1), second.Roi);
        var first = loaded[RegionKey.FromIndex(0)].ToRegionDecider();
        Assert.IsType<RegionTypeRoi>(first.RegionType);
        Assert.Equal(new Rect(1, 2, 3, 4), first.Roi);
    }
}
