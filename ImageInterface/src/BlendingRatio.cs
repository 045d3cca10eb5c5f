/*
 * Holds a blending weight clamped to raw 0 to 1 and exposes it with its complement against
 * Percent.Full. Equality and hashing follow the stored Percent, and the class serializes as a data
 * contract.
 */
using System;
using System.Runtime.Serialization;

namespace ImageInterface;

[DataContract(Name = "BlendingRatio", Namespace = "")]
public class BlendingRatio
{
    [DataMember(Name = "Ratio", IsRequired = true)]
    private readonly Percent _ratio;

    public BlendingRatio(Percent ratio)
    {
        // Clamps the raw value, so 1.3 becomes 1 and -0.2 becomes 0.
        _ratio = Percent.FromRawValue(Math.Max(0, Math.Min(1, ratio.RawValue)));
    }

    public Percent Ratio => _ratio;

    public Percent OtherRatio => Percent.Full - _ratio;

    protected bool Equals(BlendingRatio other)
    {
        return _ratio.Equals(other._ratio);
    }

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((BlendingRatio)obj);
    }

    public override int GetHashCode()
    {
        return _ratio.GetHashCode();
    }

    /// <summary>
    /// Builds a new 0.5 instance on every access.
    /// </summary>
    public static BlendingRatio Default => new(Percent.FromRawValue(0.5));
}
