/*
 * Contract for producing a one-channel float difference image and an all-zero mask, both as
 * MatWrapper.
 */
namespace ImageInterface
{
    /// <summary>
    /// 差分画像を生成する役割を持つ
    /// </summary>
    public interface IDifferenceImageConverter
    {
        MatWrapper CreateDifference1ChFloatImage();
        MatWrapper CreateAllZeroMask();
    }
}
