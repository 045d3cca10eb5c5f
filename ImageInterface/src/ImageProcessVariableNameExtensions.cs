/*
 * Keeps the part after the last dot, e.g. "a.b.c" gives "c". A name with no dot comes back whole,
 * and a trailing dot gives an empty string.
 */
using System.Linq;

namespace ImageInterface;

public static class ImageProcessVariableNameExtensions
{
    public static string ToDisplayString(this string displayName)
    {
        return displayName.Split('.').Last();
    }
}
