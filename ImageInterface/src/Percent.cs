/*
 * Holds a ratio as a raw fraction for settings. It is created from raw or percent numbers, can be
 * subtracted, and is shown as a percent string. Equality and hashing use the raw double.
 */
using System.Globalization;
using System.Runtime.Serialization;

namespace ImageInterface;

/// <summary>
/// A ratio held as its raw value (1 is 100%), compared by that value.
/// </summary>
[DataContract(Name = "Percent", Namespace = "")]
public class Percent
{
    /// <summary>
    /// The only serialized member; the private constructor leaves FromRawValue, FromPercent and
    /// Full as the ways to make one.
    /// </summary>
    [DataMember(Name = "RawValue", IsRequired = true)]
    private readonly double _rawValue;

    private Percent(double rawValue)
    {
        _rawValue = rawValue;
    }

    public static Percent FromRawValue(double rawValue) => new(rawValue);

    /// <summary>
    /// Example: 30 gives the raw value 0.3.
    /// </summary>
    public static Percent FromPercent(double percent) => new(percent / 100);

    public static Percent Full => new(1);

    /// <summary>
    /// Example: Full minus FromPercent(30) gives the raw value 0.7.
    /// </summary>
    public static Percent operator -(Percent left, Percent right) => new(left._rawValue - right._rawValue);

    public double RawValue => _rawValue;

    public double PercentValue => _rawValue * 100;

    /// <summary>
    /// Example: 0.375 gives "37.5%".
    /// </summary>
    public string PercentString => PercentValue.ToString("0.#", CultureInfo.CurrentCulture) + "%";

    /// <summary>
    /// Uses double.Equals, so two NaN values count as equal, unlike the == operator.
    /// </summary>
    protected bool Equals(Percent other) => _rawValue.Equals(other._rawValue);

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // The exact type check keeps a derived class from being equal to a plain Percent.
        if (obj.GetType() != GetType()) return false;
        return Equals((Percent)obj);
    }

    public override int GetHashCode() => _rawValue.GetHashCode();
}
