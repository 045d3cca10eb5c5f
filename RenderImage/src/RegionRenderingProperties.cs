/*
 * Groups one region's key with its name, which is held read-only, and its region decider, which
 * callers can read and replace.
 */
using ImageInterface;
using ReactiveUtility;

namespace RenderImage;

/// <summary>
/// 指定の描画領域に紐づくプロパティ群
/// </summary>
public class RegionRenderingProperties
{
	public RegionRenderingProperties(
		RegionKey key,
		IReadonlyReactiveProperty<RegionName> kind,
		IReactiveProperty<RegionDecider> regionDecider)
	{
		_key = key;
		_kind = kind;
		_regionDecider = regionDecider;
	}

	private readonly RegionKey _key;
	private readonly IReadonlyReactiveProperty<RegionName> _kind;
	private readonly IReactiveProperty<RegionDecider> _regionDecider;
	public RegionKey Key => _key;
	/// <summary>
	/// Returns the same property instance passed to the constructor.
	/// </summary>
	public IReactiveProperty<RegionDecider> RegionDecider => _regionDecider;
}
