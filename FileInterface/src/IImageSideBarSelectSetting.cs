namespace FileInterface;

/// <summary>
/// Which side bar panels are shown: one chosen panel, or several checked ones each under its own
/// header.
/// </summary>
public interface IImageSideBarSelectSetting
{
    IImageSideBarControlSetting[] ControlSettings { get; }

    bool IsMultiUnit { get; }
}
