/*
 * Strategy that turns the filtered list and the manual selection into the effective selection that
 * FolderTreeProperty exposes.
 */
namespace FolderTree
{
    public interface IFileSelectMode
    {
        /// <summary>
        /// 全選択か
        /// </summary>
        bool IsAllSelected { get; }

        /// <summary>
        /// フィルター済みアイテム-手動選択を反映したアイテムを取得する
        /// </summary>
        /// <param name="filteredItems">フィルター済みアイテム</param>
        /// <param name="manualSelectedItems">手動選択アイテム</param>
        /// <returns>最終的に選択されたアイテム</returns>
        FolderOrFileNodeValue[] GetEffectiveSelectedItems(
            FolderOrFileNodeValue[] filteredItems,
            FolderOrFileNodeValue[] manualSelectedItems);

        /// <summary>
        /// Label text; both implementations here read it from the resource strings.
        /// </summary>
        string Name { get; }
    }
}
