namespace Resources;

/// <summary>
/// Texts shared by the windows of the libraries, read from XAML through x:Static.
/// </summary>
public static class CommonResources
{
    public static string ValueTableAppName => "Value Table";
    public static string CloseButtonToolTip => "Close";
    public static string InformationColumn => "Information";
    public static string ValueColumn => "Value";
    public static string UnitColumn => "Unit";
    public static string PointColumn => "Point";
}
