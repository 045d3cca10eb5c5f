/*
 * Serializable identity of a tree node: path, folder flag and header, compared by all three and
 * without the indent. Selections are matched by this key, both when restoring saved settings and
 * when the filtered list changes.
 */
using System;
using System.Runtime.Serialization;

namespace FolderTree
{
    [DataContract(Name = nameof(FolderOrFileNodeKey), Namespace = "")]
    public class FolderOrFileNodeKey
    {
        [DataMember(Name = "Path", IsRequired = true)]
        private readonly string _path;

        [DataMember(Name = "IsFolder", IsRequired = true)]
        private readonly bool _isFolder;

        [DataMember(Name = "Header", IsRequired = true)]
        private readonly string _header;

        public FolderOrFileNodeKey(string path, bool isFolder, string header)
        {
            _path = path;
            _isFolder = isFolder;
            _header = header;
        }

        public string Path => _path;

        public bool IsFolder => _isFolder;

        public string Header => _header;

        /// <summary>
        /// All three fields must match; two keys for the same path but a different header are
        /// distinct.
        /// </summary>
        protected bool Equals(FolderOrFileNodeKey other)
        {
            return _path == other._path && _isFolder == other._isFolder && _header == other._header;
        }

        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact type check, so an instance of a subclass never equals a base instance even
            // with equal fields.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FolderOrFileNodeKey)obj);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(_path, _isFolder, _header);
        }
    }
}
