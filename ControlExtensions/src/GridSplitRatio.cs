/*
 * Serializable split ratio for the first pane, clamped to the range 0 to 1 when constructed, with
 * value equality over the ratio.
 */
using System.Runtime.Serialization;

namespace ControlExtensions;

[DataContract(Name = "GridSplitRatio", Namespace = "")]
public class GridSplitRatio
{
	[DataMember(Name = "Ratio", IsRequired = true)]
	private readonly double _ratio;

	public GridSplitRatio(double ratio)
	{
		// Example: 1.5 becomes 1 and -0.2 becomes 0.
		_ratio = Math.Max(0, Math.Min(1, ratio));
	}

	public double Ratio => _ratio;
	public double OtherRatio => 1 - _ratio;

	protected bool Equals(GridSplitRatio other)
	{
		return _ratio.Equals(other._ratio);
	}

	public override bool Equals(object? obj)
	{
		if (obj is null) return false;
		if (ReferenceEquals(this, obj)) return true;
		if (obj.GetType() != this.GetType()) return false;
		return Equals((GridSplitRatio)obj);
	}

	public override int GetHashCode()
	{
		return _ratio.GetHashCode();
	}

	/// <summary>
	/// Each access creates a new instance; 0.33 for the first pane leaves 0.67 for the other.
	/// </summary>
	public static GridSplitRatio Default => new GridSplitRatio(33.0/100.0);
}
