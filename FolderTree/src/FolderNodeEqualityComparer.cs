/*
 * Compares node arrays element by element and in order, so DistinctUntilChanged in
 * FolderTreeControl skips a newly set array holding the same nodes.
 */
using System.Collections.Generic;
using System.Linq;

namespace FolderTree
{
    public class FolderNodeEqualityComparer : IEqualityComparer<FolderOrFileNodeValue[]>
    {
        public bool Equals(FolderOrFileNodeValue[]? x, FolderOrFileNodeValue[]? y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return x.SequenceEqual(y);
        }

        public int GetHashCode(FolderOrFileNodeValue[] obj)
        {
            // Equal arrays have equal lengths, so hashing only the length stays consistent with
            // Equals.
            return obj.Length.GetHashCode();
        }
    }
}
