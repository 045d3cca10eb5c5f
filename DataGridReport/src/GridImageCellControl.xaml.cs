#nullable disable warnings
#nullable enable annotations

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using DataKeyValue;

namespace DataGridReport;

/// <summary>
/// Interaction logic for GridImageCellControl.xaml
/// </summary>
public partial class GridImageCellControl : UserControl
{
    // ReSharper disable once RedundantNullableFlowAttribute
    private Size? _fixedMaximumImageSize;
    // ReSharper disable once RedundantNullableFlowAttribute
    private BitmapSource? _imageSource;

    /// <summary>Initializes a new instance of the <see cref="GridImageCellControl" /> class.</summary>
    public GridImageCellControl() { this.InitializeComponent(); }

    /// <summary>Gets or sets the image source.</summary>
    public DataImage ImageSource
    {
        set
        {
            this.ImageControl.Source = value.Image;
            this._imageSource = value.Image;
            // With FixMaximumSize, the image's own width and height become an upper bound for the
            // cell size.
            this._fixedMaximumImageSize = value.FixMaximumSize
                                              ? new Size(value.Image.Width, value.Image.Height)
                                              : null;
        }
    }
}

partial class GridImageCellControl
{
    /// <summary>Gets bitmap source.</summary>
    public BitmapSource GetBitmapSource() => this._imageSource ?? throw new InvalidOperationException();

    public void ChangeCellWidth(double value)
    {
        // A fixed maximum caps the width; with a 100-wide image, a request of 150 sets 100 and a
        // request of 80 sets 80.
        this.GridImage.Width = this._fixedMaximumImageSize is { } size ? Math.Min(size.Width, value) : value;
    }

    public void ChangeCellHeight(double value)
    {
        this.GridImage.Height = this._fixedMaximumImageSize is { } size ? Math.Min(size.Height, value) : value;
    }
}
