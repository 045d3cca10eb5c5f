/*
 * Serializable record of a folder comparison that can later rebuild the comparison's binder.
 * FolderCompareBinderRecoverFactory fills it from live properties. RecoverBinder turns it back
 * into a FolderCompareControlBinder, dropping folders that no longer exist and using defaults for
 * settings missing from the stored data.
 */
using System.IO;
using System.Runtime.Serialization;

namespace ImageDebugger;

[DataContract(Name = "FolderCompareBinderRecover", Namespace = "")]
public class FolderCompareBinderRecover : ICompareBinderRecover
{
	public FolderCompareBinderRecover(FolderCompareSetting[] folderSettings, FileViewSetting fileViewSetting,
		CompareGridFilterSetting compareGridFilterSetting, FolderLayoutSetting folderLayoutSetting)
	{
		_folderSettings = folderSettings;
		_fileViewSetting = fileViewSetting;
		_compareGridFilterSetting = compareGridFilterSetting;
		_folderLayoutSetting = folderLayoutSetting;
	}

	public IMainWindowControlBinder RecoverBinder()
	{
		// Folders deleted or moved since saving are dropped. For example, two saved paths with one
		// folder removed give a one-folder comparison.
		var folderSettings = _folderSettings.Where(s => Directory.Exists(s.FolderPath)).ToArray();
		// With no folder left there is nothing to compare, so recovery throws
		// CannotRecoverException instead of returning an empty binder.
		if (!folderSettings.Any())
			throw new CannotRecoverException();
		// Optional members absent during deserialization stay null, so each one falls back to its
		// default or empty setting.
		return new FolderCompareControlBinder(folderSettings,
			_fileViewSetting ?? FileViewSetting.Default,
			_compareGridFilterSetting ?? CompareGridFilterSetting.Empty,
			_folderLayoutSetting ?? FolderLayoutSetting.Default);
	}

	/// <summary>
	/// Returns every saved path, including ones RecoverBinder would skip because they no longer
	/// exist.
	/// </summary>
	public IEnumerable<string> GetPaths()
		=> _folderSettings.Select(s => s.FolderPath);

	public PathTypeName PathTypeName => PathTypeName.ForFolder;

	[DataMember(Name = "FolderSettings", IsRequired = true)]
	private readonly FolderCompareSetting[] _folderSettings;

	[DataMember(Name = "FileViewSetting", IsRequired = false)]
	private readonly FileViewSetting _fileViewSetting;

	[DataMember(Name = "CompareGridFilterSetting", IsRequired = false)]
	private readonly CompareGridFilterSetting _compareGridFilterSetting;

	[DataMember(Name = "FolderLayoutSetting", IsRequired = false)]
	private readonly FolderLayoutSetting _folderLayoutSetting;
}
