/*
 * Manual-selection strategy for IFileSelectMode: the effective selection is exactly what was
 * picked by hand, and the filtered list is not consulted. Like AllSelectMode it has no state, so
 * all instances are equal with hash 0.
 */
using System.Runtime.Serialization;
using ImageDebuggerResource.Properties;

namespace FolderTree
{
    [DataContract(Name = nameof(ManualSelectMode), Namespace = "")]
    /// <summary>
    /// 表示手動選択モード
    /// </summary>
    sealed public class ManualSelectMode : IFileSelectMode
    {
        public bool IsAllSelected => false;

        public FolderOrFileNodeValue[] GetEffectiveSelectedItems(
            FolderOrFileNodeValue[] filteredItems,
            FolderOrFileNodeValue[] manualSelectedItems)
        {
            // Returns the manual array as is; FolderTreeControl prunes it to the filtered rows
            // whenever the filtered list changes.
            return manualSelectedItems;
        }

        public string Name => Resources.Text_FolderCompare_ManualSelectMode;

        private bool Equals(ManualSelectMode other)
        {
            return true;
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


            return Equals((ManualSelectMode)obj)
                ;
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
