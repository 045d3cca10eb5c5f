/*
 * Contract supplying a default display range with tick, an optional default difference tick, and
 * the available histogram ranges.
 */
using ControlExtensions;
using ReactiveUtility;

namespace ImageInterface
{
    /// <summary>
    /// 画像値の可視化レンジ計算を担当するインターフェース
    /// </summary>
    public interface IImageBitsConverter
    {
        RangeAndTick GetDefaultRange();
        double? GetDefaultDifferenceTick();
        HistogramRange[] AvailableHistogramRanges { get; }
    }
}
