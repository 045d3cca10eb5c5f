/*
 * Holds the selected summary keys reactively. It computes a channel's summary in two passes: each
 * distinct factory first stores shared data in one ImageSummarySource, then every key reads its
 * value from that source.
 */
using System;
using System.Linq;
using ReactiveUtility;
using OpenCvSharp;

namespace ImageInterface;

public class ImageSummaryKeysProperty : IDisposable
{
    private readonly ReactiveProperty<IImageSummaryKey[]> _selectedKeys;

    public ImageSummaryKeysProperty(IImageSummaryKey[] defaultKeys)
    {
        _selectedKeys = new ReactiveProperty<IImageSummaryKey[]>(defaultKeys);
    }

    public ImageSummary GetImageSummary(Mat oneChannel, IImageSummaryKey[] selectedKeys)
    {
        // Distinct uses the factories' own equality, so factories that compare equal fill the
        // source only once.
        var factories = selectedKeys.Select(k => k.CreateFactory()).Distinct().ToArray();
        var source = new ImageSummarySource();
        foreach (var factory in factories)
        {
            factory.SetSource(source, oneChannel);
        }

        // Each key must appear once, since ToDictionary throws ArgumentException on a repeated
        // key.
        return new ImageSummary(oneChannel.Size(), selectedKeys.ToDictionary(k => k, k => k.GetValue(source, oneChannel))); 
    }

    public ReactiveProperty<IImageSummaryKey[]> SelectedKeys
    {
        get { return _selectedKeys; }
    }

    public void Dispose()
    {
        _selectedKeys.Dispose();
    }
}
