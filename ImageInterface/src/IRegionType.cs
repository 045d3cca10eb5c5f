using OpenCvSharp;

namespace ImageInterface
{
    /// <summary>
    /// ROIの種類を表すインターフェース
    /// Enumではない理由は、
    /// 無限に種類を増やせるようにするため
    /// </summary>
    public interface IRegionType
    {
        /// <summary>
        /// Derives this region's rectangle from the original rectangle.
        /// </summary>
        Rect GetRect(Rect original);
        bool IsOnlyPoint { get; }
    }
}
