/*
 * Turns a possibly null value into a sequence of zero or one items.
 */
namespace ControlExtensions;

public static class NullableExtensions
{
    public static IEnumerable<T> EnumerateFromNullable<T>(this T? nullable)
    {
        return nullable == null ? (Array.Empty<T>()) : ([nullable]);
    }
}
