/*
 * Checks that SerializableProperty starts at its default, keeps a saved value across instances on
 * the same file and falls back to the default when the file cannot be read. Also checks that
 * resource strings are built in.
 */
using License;
using Serializer;
using Xunit;

namespace ImageDebugger.Tests.Base;

public class SettingsTests
{
    [Fact]
    public void SerializablePropertySavesAndLoadsBackAndFallsBackToDefault()
    {
        // A fresh folder for each run, so the first instance finds no file and must give the
        // default.
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Setting");
        var saved = new LicenseInformation("user@example.com", "KEY");
        using (var property = new SerializableProperty<LicenseInformation>(folder, "Register.bin", LicenseInformation.Default))
        {
            Assert.Equal(LicenseInformation.Default, property.Property.Value);
            property.Save(saved);
            Assert.Equal(saved, property.Property.Value);
        }

        using (var reloaded = new SerializableProperty<LicenseInformation>(folder, "Register.bin", LicenseInformation.Default))
            Assert.Equal(saved, reloaded.Property.Value);

        // Content that is not JSON must not throw, and the property gives the default instead.
        File.WriteAllText(Path.Combine(folder, "Register.bin"), "not json");
        using var broken = new SerializableProperty<LicenseInformation>(folder, "Register.bin", LicenseInformation.Default);
        Assert.Equal(LicenseInformation.Default, broken.Property.Value);
    }

    [Fact]
    public void ResourceStringsAreEmbedded()
    {
        Assert.False(string.IsNullOrEmpty(ImageDebuggerResource.Properties.Resources.Button_Ok));
        Assert.Equal(" ", ImageDebuggerResource.TextSeparatorGetter.GetSeparator());
    }
}
