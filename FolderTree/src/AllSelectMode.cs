/*
 * Select-all strategy for IFileSelectMode: the effective selection is the whole filtered list,
 * whatever was picked by hand. It holds no state and no data members, so every instance equals
 * every other one and all share hash 0.
 */
using System.Runtime.Serialization;
using ImageDebuggerResource.Properties;

namespace FolderTree
{
    /// <summary>
    /// 表示全部選択モード
    /// </summary>
    [DataContract(Name = nameof(AllSelectMode), Namespace = "")]
    sealed public class AllSelectMode : IFileSelectMode
    {
        public bool IsAllSelected => true;

        public FolderOrFileNodeValue[] GetEffectiveSelectedItems(
            FolderOrFileNodeValue[] filteredItems,
            FolderOrFileNodeValue[] manualSelectedItems)
        {
            // The manual selection is ignored, and the same filtered array instance that came in
            // is returned.
            return filteredItems;
        }

        public string Name => Resources.Text_FolderCompare_SelectAllMode;

        private bool Equals(AllSelectMode other)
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

            return Equals((AllSelectMode)obj);
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
