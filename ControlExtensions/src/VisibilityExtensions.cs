using System.Windows;

// ReSharper disable once CheckNamespace
namespace ControlExtensions;

public static class VisibilityExtensions
{
    public static Visibility ToVisibleOrCollapse(this bool visible) => visible ? Visibility.Visible : Visibility.Collapsed;
    public static Visibility ToVisibleOrHidden(this bool visible) => visible ? Visibility.Visible : Visibility.Hidden;
}
