/*
 * One row of the flattened folder tree: path, folder flag, header text and nesting depth. It gives
 * an indented display name and can be reduced to a FolderOrFileNodeKey, which drops the indent;
 * equality and hash use all four fields.
 */
using System;
using System.Linq;

namespace FolderTree
{
    public class FolderOrFileNodeValue
    {
        private readonly string _path;
        private readonly bool _isFolder;
        private readonly string _header;
        private readonly int _indent;

        public FolderOrFileNodeValue(string path, bool isFolder, string header, int indent)
        {
            _path = path;
            _isFolder = isFolder;
            _header = header;
            _indent = indent;
        }

        public string Path => _path;
        public bool IsFolder => _isFolder;
        public string Header => _header;
        public int Indent => _indent;

        public string GetDisplayName()
        {
            // Two spaces per indent level, e.g. indent 2 with header y.png gives four spaces then
            // y.png. A negative indent makes Enumerable.Range throw, so the -1 root built by
            // FolderTreeProperty is removed before any name is built.
            return string.Join("", Enumerable.Range(0, _indent).Select(_ => "  ")) + _header;
        }

        public FolderOrFileNodeKey GetFolderOrFileNodeKey()
        {
            return new FolderOrFileNodeKey(_path, _isFolder, _header);
        }

        protected bool Equals(FolderOrFileNodeValue other)
        {
            return _path == other._path && _isFolder == other._isFolder && _header == other._header && _indent == other._indent;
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

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((FolderOrFileNodeValue)obj);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(_path, _isFolder, _header, _indent);
        }
    }
}
