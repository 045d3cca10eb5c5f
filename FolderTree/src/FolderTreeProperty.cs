/*
 * Scans a folder into a flat, indented list of nodes and holds three reactive lists over it: the
 * filtered list, the manual selection, and the effective selection that the current select mode
 * derives from those two. The scan happens once in the constructor; later filtering and selection
 * only work on that snapshot. Dispose releases the derived property before its two sources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ControlExtensions;
using ReactiveUtility;
using TextFilter;

namespace FolderTree
{
    public class FolderTreeProperty : IDisposable
    {
        private readonly string _folderPath;
        private readonly FolderOrFileNodeValue[] _allItems;
        private readonly ReactiveProperty<FolderOrFileNodeValue[]> _filteredItems;
        private readonly ReactiveProperty<FolderOrFileNodeValue[]> _selectedItems;
        private readonly IReadonlyReactiveProperty<FolderOrFileNodeValue[]> _effectiveSelectedItems;

        public FolderTreeProperty(
            string folderPath,
            FileInFolderCompareSetting[] selectedFiles,
            string defaultFilterText,
            IReadonlyReactiveProperty<IFileSelectMode> selectMode)
        {
            _folderPath = folderPath;
            // The root comes back at indent -1 and is dropped, so its direct files and subfolders
            // sit at indent 0. E.g. root a with x.png and subfolder b holding y.png gives
            // x.png(0), b(0), y.png(1).
            _allItems = GetTreeViewItem(folderPath, -1).Where(f => f.Indent >= 0).ToArray();

            var defaultFilter = new TextFilterExecutor(defaultFilterText);
            _filteredItems = new ReactiveProperty<FolderOrFileNodeValue[]>(
                _allItems.Where(f => defaultFilter.GetBool(f.GetDisplayName())).ToArray());

            // Paths are unique within one scan, so ToDictionary meets no duplicate keys.
            var allItemKeyDictionary = _allItems.ToDictionary(i => i.GetFolderOrFileNodeKey(), i => i);
            // Saved keys not in the scanned tree are dropped; the rest map to the scanned nodes,
            // keeping the saved order.
            _selectedItems = new ReactiveProperty<FolderOrFileNodeValue[]>(
                selectedFiles.Where(f => allItemKeyDictionary.ContainsKey(f.FolderOrFileNodeKey))
                    .Select(f => allItemKeyDictionary[f.FolderOrFileNodeKey]).ToArray());

            _effectiveSelectedItems = selectMode.MergeReadonlyReactiveProperty(
                _filteredItems, _selectedItems,
                (mode, filtered, selected) => mode.GetEffectiveSelectedItems(filtered, selected));
        }

        private static IEnumerable<FolderOrFileNodeValue> GetTreeViewItem(
            string folderPath,
            int indent)
        {
            yield return new FolderOrFileNodeValue(folderPath, true,
                 Path.GetFileName(folderPath), indent);

            // Files of a folder come before its subfolders, each group sorted by
            // NaturalStringComparer; the iterator is lazy and only runs when the constructor's
            // ToArray reads it.
            foreach (var filePath in Directory.EnumerateFiles(folderPath).OrderBy(f => f, new NaturalStringComparer()))
            {
                yield return new FolderOrFileNodeValue(filePath, false,
                    Path.GetFileName(filePath), indent + 1);
            }

            foreach (var nextFolderPath in Directory.EnumerateDirectories(folderPath).OrderBy(f => f, new NaturalStringComparer()))
            {
                foreach (var folderOrFileNodes in GetTreeViewItem(nextFolderPath, indent + 1))
                {
                    yield return folderOrFileNodes;
                }
            }
        }

        public CellPath FolderCellPath => new(_folderPath, true);
        public FolderOrFileNodeValue[] AllItems => _allItems;
        public ReactiveProperty<FolderOrFileNodeValue[]> FilteredItems => _filteredItems;
        public ReactiveProperty<FolderOrFileNodeValue[]> SelectedItems => _selectedItems;
        public IReadonlyReactiveProperty<FolderOrFileNodeValue[]> EffectiveSelectedItems => _effectiveSelectedItems;

        public void Dispose()
        {
            _effectiveSelectedItems.Dispose();
            _filteredItems.Dispose();
            _selectedItems.Dispose();
        }
    }
}
