/*
 * Tells the generic single and multi select control how to list, draw and wrap side bar panels.
 * GetAllCandidates creates a new instance of every kind; that is enough because panels compare by
 * type. GetSingleItem and GetMultiItemDictionary unwrap a saved selection by its concrete class,
 * and CreateSingle and CreateMulti wrap a choice back into a setting.
 */
using System.Windows.Controls;
using ControlExtensions;
using ReactiveUtility;

namespace FileInterface;

/// <summary>
/// Converts between the side bar selection settings and the panels offered, for the single and
/// multi select control; all seven panels are candidates.
/// </summary>
public class ImageSideBarItemFactory : ISingleMultiItemFactory<IImageSideBarControlSetting, IImageSideBarSelectSetting, ImageSideBarSelectSettingSingle, ImageSideBarSelectSettingMulti>
{
    public IItemControl GetItemControl(IImageSideBarControlSetting item) => new ImageSideBarItemControl(item);

    public double? MultiSelectComboBoxHeight => null;

    /// <summary>
    /// New instances on every call; they still match saved selections and dictionary keys because
    /// equality goes by panel type.
    /// </summary>
    public IImageSideBarControlSetting[] GetAllCandidates() =>
    [
        new ImageSideBarControlSettingImageSummary(),
        new ImageSideBarControlSettingBrightnessRange(),
        new ImageSideBarControlSettingDifferenceSummary(),
        new ImageSideBarControlSettingDifferenceColorMap(),
        new ImageSideBarControlSettingImageChart(),
        new ImageSideBarControlSettingRegions(),
        new ImageSideBarControlSettingImageProcess()
    ];

    /// <summary>
    /// Yields null when the setting is a multi selection or null, since the as cast fails.
    /// </summary>
    public IImageSideBarControlSetting? GetSingleItem(IImageSideBarSelectSetting setting) => (setting as ImageSideBarSelectSettingSingle)?.Setting;

    /// <summary>
    /// Yields null for a single selection; otherwise hands out the setting's own dictionary, not a
    /// copy.
    /// </summary>
    public Dictionary<IImageSideBarControlSetting, bool>? GetMultiItemDictionary(IImageSideBarSelectSetting setting) => (setting as ImageSideBarSelectSettingMulti)?.SettingsWithCheck;

    public ImageSideBarSelectSettingMulti CreateMulti(Dictionary<IImageSideBarControlSetting, bool> dictionary) => new(dictionary);

    public ImageSideBarSelectSettingSingle CreateSingle(IImageSideBarControlSetting item) => new(item);

    /// <summary>
    /// Shows the panel's icon before its name.
    /// </summary>
    private class ImageSideBarItemControl(IImageSideBarControlSetting setting) : IItemControl
    {
        /// <summary>
        /// The name is fixed for a panel type, so a constant property is built on each access.
        /// </summary>
        public IReadonlyReactiveProperty<string> NameProperty => new NullReadonlyReactiveProperty<string>(setting.Name);

        public IDisposable BindComboBoxItem(ComboBoxItem comboBoxItem)
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(setting.CreateIconControl());
            panel.Children.Add(new TextBlock { Text = setting.Name });
            comboBoxItem.Content = panel;
            // Nothing was subscribed, so there is nothing to undo; the built content simply stays
            // on the item.
            return System.Reactive.Disposables.Disposable.Empty;
        }
    }
}
