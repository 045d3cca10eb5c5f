/*
 * Chooses a converter by the Mat type of a float difference image; it yields a one-channel float
 * difference and a mask of pixels whose difference is zero. One-channel images are copied as they
 * are. Three- and four-channel images are averaged over their first three channels, while their
 * zero mask requires every channel, including any fourth, to be zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using OpenCvSharp;

namespace ImageInterface;

public static class DifferenceImageConverters
{
    public static IDifferenceImageConverter GetConverter(MatWrapper source)
    {
        var converters = new Dictionary<MatType, Func<MatWrapper, IDifferenceImageConverter>>
        {
            {
                MatType.CV_32FC1, m => new DifferenceImageConverterC1(m)
            },
            {
                MatType.CV_32FC3, m => new DifferenceImageConverterC3Or4(m)
            },
            {
                MatType.CV_32FC4, m => new DifferenceImageConverterC3Or4(m)
            }
        };

        // Only CV_32FC1, CV_32FC3 and CV_32FC4 are keys, so any other type makes the indexer throw
        // KeyNotFoundException.
        return converters[source.Type()](source);
    }

    private static Mat Merge3ChOr4ChTo1Ch(Mat source)
    {
        var split = Cv2.Split(source);

        //必ず3もしくは4なので、using CompositeDisposableで問題ない
        using var composite = new CompositeDisposable(split.Cast<IDisposable>());
        using var sum = new Mat();
        // Only channels 0 to 2 are summed, so a fourth channel never affects the average; a pixel
        // (3, -6, 9) gives 2.
        Cv2.Add(split[0], split[1], sum);
        Cv2.Add(sum, split[2], sum);
        var result = new Mat();
        Cv2.Divide(sum, 3d, result);
        return result;
    }

    private static Mat CreateAllEqualMask(Mat source)
    {
        var split = Cv2.Split(source);
        var channelZeroMasks = split.Select(_ => new Mat()).ToArray();

        //必ず3もしくは4なので、using CompositeDisposableで問題ない
        using var composite = new CompositeDisposable(split.Cast<IDisposable>());
        using var compositeMask = new CompositeDisposable(channelZeroMasks.Cast<IDisposable>());
        var resultMask = new Mat();

        for (var i = 0; i < split.Length; i++)
        {
            // Each mask is 255 where its channel equals 0. ANDing them leaves 255 only where all
            // channels are 0, so (3, -3, 0) averages to 0 yet stays out of the mask.
            Cv2.Compare(split[i], 0, channelZeroMasks[i], CmpTypes.EQ);
        }

        Cv2.BitwiseAnd(channelZeroMasks[0], channelZeroMasks[1], resultMask);
        for (var i = 2; i < split.Length; i++)
        {
            Cv2.BitwiseAnd(resultMask, channelZeroMasks[i], resultMask);
        }

        return resultMask;
    }

    private class
        DifferenceImageConverterC1 : IDifferenceImageConverter
    {
        private readonly MatWrapper _diffFloat;

        public DifferenceImageConverterC1(MatWrapper diffFloat)
        {
            _diffFloat = diffFloat;
        }

        public MatWrapper CreateDifference1ChFloatImage()
        {
            return _diffFloat.Clone();
        }

        public MatWrapper CreateAllZeroMask()
        {
            var result = new MatWrapper();
            // The mask is 8-bit: 255 where the single channel is exactly 0, and 0 elsewhere.
            Cv2.Compare(_diffFloat.Mat, 0, result.Mat, CmpTypes.EQ);
            return result;
        }
    }

    private class
        DifferenceImageConverterC3Or4 : IDifferenceImageConverter
    {
        private readonly MatWrapper _diffFloat;

        public DifferenceImageConverterC3Or4(MatWrapper diffFloat)
        {
            _diffFloat = diffFloat;
        }

        public MatWrapper CreateDifference1ChFloatImage()
        {
            return new MatWrapper(Merge3ChOr4ChTo1Ch(_diffFloat.Mat));
        }

        public MatWrapper CreateAllZeroMask()
        {
            return new MatWrapper(CreateAllEqualMask(_diffFloat.Mat));
        }
    }
}
