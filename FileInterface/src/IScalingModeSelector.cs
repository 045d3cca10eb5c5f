using System.Runtime.Serialization;
using System.Windows.Media;

namespace FileInterface;

/// <summary>
/// How a zoomed image is resampled on screen; selectors of the same kind are equal.
/// </summary>
public interface IScalingModeSelector
{
    /// <summary>
    /// Given here rather than by the saved selector classes: the data contract serializer reads the
    /// signature of every member of those classes, and a WPF type there would need WPF's
    /// assemblies wherever settings are saved or loaded.
    /// </summary>
    BitmapScalingMode BitmapScalingMode => this is ScalingModeSelectorLinear ? BitmapScalingMode.Linear : BitmapScalingMode.NearestNeighbor;
}

/// <summary>
/// Shows each pixel as a sharp block, so single pixels stay visible when zoomed in.
/// </summary>
[DataContract(Name = "ScalingModeSelectorNearestNeighbor", Namespace = "")]
public class ScalingModeSelectorNearestNeighbor : IScalingModeSelector
{
    public override bool Equals(object? obj) => obj is not null && obj.GetType() == GetType();

    public override int GetHashCode() => 0;
}

/// <summary>
/// Interpolates between pixels for a smooth zoomed image.
/// </summary>
[DataContract(Name = "ScalingModeSelectorLinear", Namespace = "")]
public class ScalingModeSelectorLinear : IScalingModeSelector
{
    public override bool Equals(object? obj) => obj is not null && obj.GetType() == GetType();

    public override int GetHashCode() => 1;
}
