using System.Windows;
using System.Windows.Media;

namespace ControlExtensions;

public static class VisualTreeHelperExtensions
{
    /// <summary>
    /// Determines whether the node is the target node or lies below it in the visual tree.
    /// </summary>
    /// <param name="hit">The node.</param>
    /// <param name="target">The target.</param>
    /// <returns>
    ///   <c>true</c> if it is, otherwise <c>false</c>.
    /// </returns>
    public static bool IsDescendantOf(this DependencyObject hit, DependencyObject target)
    {
        for (DependencyObject? obj = hit; obj != null; obj = VisualTreeHelper.GetParent(obj))
        {
            if (obj == target)
                return true;
        }
        return false;
    }

    /// <summary>
    /// The node itself or its nearest parent in the visual tree that is a <typeparamref name="T"/>.
    /// </summary>
    public static T? FindAncestor<T>(this DependencyObject hit) where T : DependencyObject
    {
        for (DependencyObject? obj = hit; obj != null; obj = VisualTreeHelper.GetParent(obj))
        {
            if (obj is T found)
                return found;
        }
        return null;
    }
}
