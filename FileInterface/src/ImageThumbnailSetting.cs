using System.Runtime.Serialization;
using ControlExtensions;

namespace FileInterface;

/// <summary>
/// Saved choice of the thumbnails beside each image and the width share of their column.
/// </summary>
[DataContract(Name = "ImageThumbnailSetting", Namespace = "")]
public class ImageThumbnailSetting
{
    [DataMember(Name = "ShowImageWithCurrentRoi", IsRequired = true)]
    private readonly bool _showImageWithCurrentRoi;

    [DataMember(Name = "ShowHistogram", IsRequired = true)]
    private readonly bool _showHistogram;

    [DataMember(Name = "ShowStatusList", IsRequired = true)]
    private readonly bool _showStatusList;

    [DataMember(Name = "ThumbnailRatio", IsRequired = true)]
    private readonly GridSplitRatio _thumbnailRatio;

    public ImageThumbnailSetting(bool showImageWithCurrentRoi, bool showHistogram, bool showStatusList, GridSplitRatio thumbnailRatio)
    {
        _showImageWithCurrentRoi = showImageWithCurrentRoi;
        _showHistogram = showHistogram;
        _showStatusList = showStatusList;
        _thumbnailRatio = thumbnailRatio;
    }

    public bool ShowImageWithCurrentRoi => _showImageWithCurrentRoi;
    public bool ShowHistogram => _showHistogram;
    public bool ShowStatusList => _showStatusList;
    public GridSplitRatio ThumbnailRatio => _thumbnailRatio;

    /// <summary>
    /// No thumbnails; when shown, their column takes a quarter of the width.
    /// </summary>
    public static ImageThumbnailSetting Default => new(false, false, false, new GridSplitRatio(0.25));
}
