/*
 * Keeps a ListBox and a FolderTreeProperty in step. Bind wires three subscriptions: a new filtered
 * list rebuilds the rows and prunes the manual selection, a new effective selection is copied into
 * the ListBox, and a user selection is written back as the manual selection. The last two share a
 * LockScope so the ListBox changes made by the second do not feed back through the third.
 * Disposing the returned object ends all three subscriptions.
 */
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

                        // Each row is its own item showing the display name and holding its node,
                        // so rows with the same name stay distinct.
                        this.ListBoxFolderTree.Items.Clear();
                        foreach (var item in items) this.ListBoxFolderTree.Items.Add(new ListBoxItem { Content = item.GetDisplayName(), Tag = item });

                        // Keeps the manual selection items whose key is still in the new list, in
                        // their old order; e.g. manual [x.png, y.png] with only y.png left gives
                        // [y.png]. Matching by key ignores the indent.
                        var itemsDictionary = items.ToDictionary(s => s.GetFolderOrFileNodeKey());
                        var newSelected = manualSelectedItems.Where(s => itemsDictionary.ContainsKey(s.GetFolderOrFileNodeKey())).ToArray();
                        folderPathProperty.SelectedItems.SetValue(newSelected);
                    }),

                // 絞り込み後の選択リストに変更があったとき
                folderPathProperty.EffectiveSelectedItems.ValueChangedAsObservable()
                    .DistinctUntilChanged(new FolderNodeEqualityComparer())
                    .Where(_ => !lockScope.Lock)
                    .SubscribeWithCatch(selected =>
                    {
                        // The ListBox selection changes made below raise SelectionChanged; with
                        // this scope open, the third subscription skips them instead of rewriting
                        // the manual selection.
                        using var _ = lockScope.CreateLockScope();

                        // まず選択されているアイテムをクリア
                        this.ListBoxFolderTree.SelectedItems.Clear();

                        var selectedDictionary = selected.ToDictionary(s => s.GetFolderOrFileNodeKey());

                        // 絞り込み後の選択されているアイテムをListBoxの選択に追加
                        var filtered = this.ListBoxFolderTree.Items.Cast<ListBoxItem>()
                            .Where(row => selectedDictionary.ContainsKey(((FolderOrFileNodeValue)row.Tag).GetFolderOrFileNodeKey())).ToArray();
                        // Rows are taken in list order, so the scroll target is the topmost
                        // selected row.
                        if (filtered.Any())
                        {
                            foreach (var row in filtered) this.ListBoxFolderTree.SelectedItems.Add(row);
                            // 最初の選択アイテムを表示
                            this.ListBoxFolderTree.ScrollIntoView(filtered.First());
                        }
                    }),

                // フィルターの結果、リストの選択されているアイテムに変更があったとき
                ListBoxFolderTree.SelectionChangedAsObservable()
                    .Where(_ => !lockScope.Lock)
                    .SubscribeWithCatch(_ =>
                    {
                        // Each selected row gives its own node, in list order.
                        var selectedValues = ListBoxFolderTree.SelectedItems.Cast<ListBoxItem>()
                            .OrderBy(ListBoxFolderTree.Items.IndexOf)
                            .Select(row => (FolderOrFileNodeValue)row.Tag)
                            .ToArray();

                        // An empty selection never reaches SelectedItems from here, so clearing
                        // the rows in the first subscription keeps the manual selection, and
                        // deselecting every row leaves the last manual selection in place.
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
