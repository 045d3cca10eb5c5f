/*
 * Serializable pair of a path and a folder flag, compared by both fields, with the last path
 * segment as its display text.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace FolderTree
{
    [DataContract(Name = nameof(CellPath), Namespace = "")]
    public class CellPath
    {
        /// <summary>
        /// IsRequired makes deserialization fail when the element is absent; DataContractSerializer
        /// fills these readonly fields without running the constructor.
        /// </summary>
        [DataMember(Name = "Path", IsRequired = true)]
        private readonly string _path;

        [DataMember(Name = "IsFolder", IsRequired = true)]
        private readonly bool _isFolder;

        public CellPath(string path, bool isFolder)
        {
            _path = path;
            _isFolder = isFolder;
        }

        public string Path => _path;

        public string GetDisplayString()
        {
            // Returns the last path segment, e.g. C:\a\b.png gives b.png; a path ending in a
            // separator gives an empty string.
            return System.IO.Path.GetFileName(_path);
        }

        public bool IsFolder => _isFolder;

        /// <summary>
        /// Builds a new instance on each read; since equality is by value, every result still
        /// equals the others.
        /// </summary>
        public static CellPath Empty => new("", false);

        protected bool Equals(CellPath other)
        {
            return _path == other._path && _isFolder == other._isFolder;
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CellPath)obj);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(_path, _isFolder);
        }
    }
}
