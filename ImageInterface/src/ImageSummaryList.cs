/*
 * Wraps the per-channel summaries of one region, one entry per channel, and reports whether there
 * are none, one or several.
 */
using System;
using System.Linq;

namespace ImageInterface;

public class ImageSummaryList
{
    private readonly ImageSummary[] _summaries;

    public ImageSummaryList(ImageSummary[] summaries)
    {
        _summaries = summaries;
    }
        
    public bool IsMultiChannel
    {
        get { return _summaries.Length > 1; }
    }

    public bool IsEmpty
    {
        get { return _summaries.Length == 0; }
    }

    public int Count
    {
        get { return _summaries.Length; }
    }

    /// <summary>
    /// Returns null when the list is empty, which is what Empty() builds.
    /// </summary>
    public ImageSummary? GetFirstOrDefault()
    {
        return _summaries.FirstOrDefault();
    }

    public ImageSummary[] Summaries
    {
        get { return _summaries; }
    }

    public static ImageSummaryList Empty() => new ImageSummaryList(Array.Empty<ImageSummary>());
}
