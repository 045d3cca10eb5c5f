/*
 * Serializable list of the files selected within one compared folder; Empty wraps a new empty
 * array on each access.
 */
using FolderTree;
using System.Runtime.Serialization;

namespace ImageDebugger;

[DataContract(Name = "FolderCompareSelectFiles", Namespace = "")]
public class FolderCompareSelectFiles
{
	public FolderCompareSelectFiles(FileInFolderCompareSetting[] selectedFiles)
	{
		_selectedFiles = selectedFiles;
	}

	public FileInFolderCompareSetting[] SelectedFiles => _selectedFiles;

	public static FolderCompareSelectFiles Empty => new(Array.Empty<FileInFolderCompareSetting>());

	[DataMember(Name = "SelectedFiles", IsRequired = true)]
	private readonly FileInFolderCompareSetting[] _selectedFiles;
}
