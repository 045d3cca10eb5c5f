/*
 * Serializable snapshot of a compare grid's filter state: the filter text, a check flag for each
 * path, and a single-view setting. The DataContract members are the private readonly fields. A
 * deserializer fills them without calling the constructor, and the properties expose them
 * read-only.
 */
using System.Runtime.Serialization;

namespace ImageDebugger;

[DataContract(Name = nameof(CompareGridFilterSetting), Namespace = "")]
public class CompareGridFilterSetting
{
	[DataMember(Name = nameof(CheckWithPaths), IsRequired = false)]
	private readonly CheckWithPath[] _checkWithPaths;
	[DataMember(Name = nameof(FilterText), IsRequired = true)]
	private readonly string _filterText;

	[DataMember(Name = nameof(SingleViewSetting), IsRequired = false)]
	private readonly SingleViewSetting _singleViewSetting;

	public CompareGridFilterSetting(CheckWithPath[] checkWithPaths, string filterText, SingleViewSetting singleViewSetting)
	{
		_checkWithPaths = checkWithPaths;
		_filterText = filterText;
		_singleViewSetting = singleViewSetting;
	}

	/// <summary>
	/// May be null, because Empty passes null and the member is optional in the contract.
	/// </summary>
	public CheckWithPath[] CheckWithPaths => _checkWithPaths;
	public string FilterText => _filterText;
	/// <summary>
	/// SingleViewSetting is optional, so a missing element leaves the field null; the getter then
	/// substitutes the default instead of returning null.
	/// </summary>
	public SingleViewSetting SingleViewSetting => _singleViewSetting ?? global::ImageDebugger.SingleViewSetting.Default;

	public static CompareGridFilterSetting Empty => new CompareGridFilterSetting(null, string.Empty, global::ImageDebugger.SingleViewSetting.Default);
}

[DataContract(Name = nameof(CheckWithPath), Namespace = "")]
public class CheckWithPath
{
	[DataMember(Name = nameof(Path), IsRequired = true)]
	private readonly string _path;
	[DataMember(Name = nameof(Check), IsRequired = true)]
	private readonly bool _check;

	public CheckWithPath(string path, bool check)
	{
		_path = path;
		_check = check;
	}

	public string Path => _path;
	public bool Check => _check;
}
