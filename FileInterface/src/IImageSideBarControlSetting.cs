using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using License;

namespace FileInterface;

/// <summary>
/// One panel kind of the image side bar. Settings of the same kind are equal, so a fresh instance
/// finds the panel in a list.
/// </summary>
public interface IImageSideBarControlSetting
{
    string Name { get; }

    /// <summary>
    /// Glyph of the Segoe MDL2 Assets font drawn as the panel's icon.
    /// </summary>
    string IconGlyph { get; }

    /// <summary>
    /// Built here rather than in the saved setting classes: the data contract serializer reads the
    /// signature of every member of those classes, and a WPF type there would need WPF's
    /// assemblies wherever settings are saved or loaded.
    /// </summary>
    UIElement CreateIconControl() => new TextBlock
    {
        Text = IconGlyph,
        FontFamily = new FontFamily("Segoe MDL2 Assets"),
        VerticalAlignment = VerticalAlignment.Center,
        Margin = new Thickness(0, 0, 5, 0)
    };

    /// <summary>
    /// Whether the panel may be used under the given licence status.
    /// </summary>
    bool CanUse(LicenseStatus licenseStatus);
}
