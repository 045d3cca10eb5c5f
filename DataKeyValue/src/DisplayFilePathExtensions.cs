using ImageInterface;

namespace DataKeyValue;

public static class DisplayFilePathExtensions
{
    /// <summary>
    /// The folder name and the file's path below its root folder, in that order, so the file name
    /// is the last value.
    /// </summary>
    public static KeyValuePair<DataKey, DataValue>[] ToDataValue(this DisplayFilePath displayFilePath, DataKeys dataKeys) =>
    [
        new(dataKeys.FolderName, DataValue.ForText(displayFilePath.FolderName)),
        new(dataKeys.FileName, DataValue.ForText(displayFilePath.GetPathFromRoot())),
    ];
}
