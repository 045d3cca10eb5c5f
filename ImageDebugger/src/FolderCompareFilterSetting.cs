/*
 * Serializable holder of a folder comparison's filter text; Empty builds a new instance with an
 * empty string on each access.
 */
using System.Runtime.Serialization;

namespace ImageDebugger;

[DataContract(Name = "FolderCompareFilterSetting", Namespace = "")]
public class FolderCompareFilterSetting
{
	public FolderCompareFilterSetting(string filterText)
	{
		_filterText = filterText;
	}

	public string FilterText => _filterText;

	public static FolderCompareFilterSetting Empty => new(string.Empty);

	[DataMember(Name = "FilterText", IsRequired = true)]
	private readonly string _filterText;
}
