using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using ControlExtensions;
using ReactiveUtility;

namespace FolderTree
{
    public partial class FolderTreeControl
    {
        public FolderTreeControl()
        {
            this.InitializeComponent();
        }

        public IDisposable Bind(FolderTreeProperty folderPathProperty)
        {
            var lockScope = new LockScope();
            return new CompositeDisposable(
                // フォルダパスに変更があったとき
                folderPathProperty.FilteredItems.ValueChangedAsObservable()
                    .DistinctUntilChanged(new FolderNodeEqualityComparer())
                    .SubscribeWithCatch(items =>
                    {
                        var manualSelectedItems = folderPathProperty.SelectedItems.Value;

                        // Items are display strings, so rows are matched back to nodes by index or
                        // by string.
                        this.ListBoxFolderTree.Items.Clear();
                        foreach (var item in items) this.ListBoxFolderTree.Items.Add(item.GetDisplayName());

                        // ToDictionary throws on duplicate keys, so every item needs a distinct
                        // path, folder flag and header.
                        var itemsDictionary = items.ToDictionary(s => s.GetFolderOrFileNodeKey());
                        // Drops manual selections that the new filter hides, keeping the original
                        // selection order.
                        var newSelected = manualSelectedItems.Where(s => itemsDictionary.ContainsKey(s.GetFolderOrFileNodeKey())).ToArray();
                        folderPathProperty.SelectedItems.SetValue(newSelected);
                    }),

                // 絞り込み後の選択リストに変更があったとき
                folderPathProperty.EffectiveSelectedItems.ValueChangedAsObservable()
                    .DistinctUntilChanged(new FolderNodeEqualityComparer())
                    .Where(_ => !lockScope.Lock)
                    .SubscribeWithCatch(selected =>
                    {
                        // Holding the lock stops the SelectionChanged handler from writing the
                        // list's changes back while the selection is rebuilt here.
                        using var _ = lockScope.CreateLockScope();

                        // まず選択されているアイテムをクリア
                        this.ListBoxFolderTree.SelectedItems.Clear();

                        // Throws if the effective selection holds duplicate keys.
                        var selectedDictionary = selected.ToDictionary(s => s.GetFolderOrFileNodeKey());

                        // 絞り込み後の選択されているアイテムをListBoxの選択に追加
                        var filtered = folderPathProperty.FilteredItems.Value
                            .Where(t => selectedDictionary.ContainsKey(t.GetFolderOrFileNodeKey())).ToArray();
                        if (filtered.Any())
                        {
                            // SelectedItems.Add goes by string, so two rows with identical display
                            // names are ambiguous.
                            foreach (var displayName in filtered.Select(s => s.GetDisplayName())) this.ListBoxFolderTree.SelectedItems.Add(displayName);
                            // 最初の選択アイテムを表示
                            this.ListBoxFolderTree.ScrollIntoView(filtered.First().GetDisplayName());
                        }
                    }),

                // フィルターの結果、リストの選択されているアイテムに変更があったとき
                ListBoxFolderTree.SelectionChangedAsObservable()
                    .Where(_ => !lockScope.Lock)
                    .SubscribeWithCatch(_ =>
                    {
                        // Each row index maps to a node in FilteredItems, which works only while
                        // Items matches FilteredItems in order. A clicked row is found by its own
                        // string, as rows may share a display name; a row selected above by name
                        // falls back to the first row of that name.
                        var selectedValues = ListBoxFolderTree.SelectedItems.Cast<object>()
                            .Select(item => Enumerable.Range(0, ListBoxFolderTree.Items.Count).FirstOrDefault(i => ReferenceEquals(ListBoxFolderTree.Items[i], item), ListBoxFolderTree.Items.IndexOf(item)))
                            .OrderBy(index => index)
                            .Select(index => folderPathProperty.FilteredItems.Value[index])
                            .ToArray();

                        // An empty list selection is not written back, so clearing the list keeps
                        // the stored manual selection.
                        if (!selectedValues.Any())
                        {
                            return;
                        }

                        // 手動選択に反映させる
                        folderPathProperty.SelectedItems.SetValue(selectedValues);
                    }));
        }
    }
}
