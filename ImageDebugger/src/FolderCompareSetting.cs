/*
 * Serializable per-folder state of a comparison: the folder path, its selected files, composite
 * bind values, file settings and an optional single selected path. Optional members absent from
 * stored data deserialize as null. The SelectFiles, CompositeBindValues and FileAndSettings
 * properties replace null with the matching empty value, so callers never get null from those
 * three.
 */
using FileInterface;
using ImageInterface;
using System.Runtime.Serialization;

namespace ImageDebugger;

[DataContract(Name = "FolderCompareSetting", Namespace = "")]
public class FolderCompareSetting
{
	public FolderCompareSetting(string folderPath, FolderCompareSelectFiles selectFiles, CompositeBindValues compositeBindValues,
		FileAndSettings fileAndSettings, DisplayFilePath? singleSelectedPath)
	{
		_folderPath = folderPath;
		_selectFiles = selectFiles;
		_compositeBindValues = compositeBindValues;
		_fileAndSettings = fileAndSettings;
		_singleSelectedPath = singleSelectedPath;
	}

	public string FolderPath => _folderPath;
	public FolderCompareSelectFiles SelectFiles => _selectFiles ?? FolderCompareSelectFiles.Empty;

	public CompositeBindValues CompositeBindValues => _compositeBindValues ?? CompositeBindValues.Empty;
	public FileAndSettings FileAndSettings => _fileAndSettings ?? FileAndSettings.Empty;

	/// <summary>
	/// This optional member has no fallback, so null here means no single selected path.
	/// </summary>
	public DisplayFilePath? SingleSelectedPath => _singleSelectedPath;

	/// <summary>
	/// A new folder starts with no selected files, empty bind values and file settings, and no
	/// single selected path.
	/// </summary>
	public static FolderCompareSetting CreateDefault(string folderPath)
		=> new(folderPath, FolderCompareSelectFiles.Empty, CompositeBindValues.Empty, FileAndSettings.Empty, null);

	[DataMember(Name = "FolderPath", IsRequired = true)]
	private readonly string _folderPath;

	[DataMember(Name = "SelectFiles", IsRequired = false)]
	private readonly FolderCompareSelectFiles _selectFiles;

	[DataMember(Name = "CompositeBindValues", IsRequired = false)]
	private readonly CompositeBindValues _compositeBindValues;

	[DataMember(Name = "FileAndSettings", IsRequired = false)]
	private readonly FileAndSettings _fileAndSettings;

	[DataMember(Name = "SingleSelectedPath", IsRequired = false)]
	private readonly DisplayFilePath? _singleSelectedPath;
}
