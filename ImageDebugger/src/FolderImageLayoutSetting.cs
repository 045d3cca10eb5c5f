/*
 * Serializable layout of a folder comparison's images: the cell allocator, the grid layout and the
 * single-layout setting. CellAllocator is stored through an interface, so the KnownType attributes
 * name the two allocator classes the DataContract serializer may create for it.
 */
using GridLayout;
using System.Runtime.Serialization;

namespace ImageDebugger;

[DataContract(Name = "FolderImageLayoutSetting", Namespace = "")]
[KnownType(typeof(CellControlGridAllocator))]
[KnownType(typeof(CellControlSingleAllocator))]
public class FolderImageLayoutSetting
{
	public FolderImageLayoutSetting(ICellControlAllocator cellAllocator, GridLayoutSetting gridLayoutSetting,
		SingleLayoutSetting singleLayoutSetting)
	{
		_cellAllocator = cellAllocator;
		_gridLayoutSetting = gridLayoutSetting;
		_singleLayoutSetting = singleLayoutSetting;
	}

	public ICellControlAllocator CellAllocator => _cellAllocator;
	public GridLayoutSetting GridLayoutSetting => _gridLayoutSetting;
	public SingleLayoutSetting SingleLayoutSetting => _singleLayoutSetting;

	/// <summary>
	/// Uses the grid allocator with default grid and single-layout settings, building a new
	/// instance on each access.
	/// </summary>
	public static FolderImageLayoutSetting Default =>
		new(new CellControlGridAllocator(), GridLayoutSetting.Default, SingleLayoutSetting.Default);

	/// <summary>
	/// All three members are required, so stored data missing any of them fails to deserialize
	/// instead of getting defaults.
	/// </summary>
	[DataMember(Name = "CellAllocator", IsRequired = true)]
	private readonly ICellControlAllocator _cellAllocator;

	[DataMember(Name = "GridLayoutSetting", IsRequired = true)]
	private readonly GridLayoutSetting _gridLayoutSetting;

	[DataMember(Name = "SingleLayoutSetting", IsRequired = true)]
	private readonly SingleLayoutSetting _singleLayoutSetting;
}
