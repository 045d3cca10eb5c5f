/*
 * Persisted form of one saved selection. It wraps only a node key, without indent, so
 * FolderTreeProperty can match it against a freshly scanned tree and drop it when that node no
 * longer exists.
 */
using System.Runtime.Serialization;

namespace FolderTree
{
    [DataContract(Name = nameof(FileInFolderCompareSetting), Namespace = "")]
    public class FileInFolderCompareSetting
    {
        [DataMember(Name = "FolderOrFileNodeKey", IsRequired = true)]
        private readonly FolderOrFileNodeKey _folderOrFileNodeKey;

        public FileInFolderCompareSetting(FolderOrFileNodeKey folderOrFileNodeKey)
        {
            _folderOrFileNodeKey = folderOrFileNodeKey;
        }

        public FolderOrFileNodeKey FolderOrFileNodeKey => _folderOrFileNodeKey;
    }
}
