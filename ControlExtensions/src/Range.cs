/*
 * Holds a minimum and a maximum bound; the constructor rejects a minimum above the maximum, and
 * equal bounds are allowed.
 */
namespace ControlExtensions;

public class Range<T> where T : IComparable<T>
{
    public Range(T min, T max)
    {
        if (min.CompareTo(max) > 0) throw new ArgumentException();
        Min = min;
        Max = max;
    }


    public T Min { get; }
    public T Max { get; }
}
