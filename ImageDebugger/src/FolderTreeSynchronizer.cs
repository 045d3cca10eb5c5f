/*
 * Copies the selected nodes of one folder tree onto every other tree while synchronization is on.
 * A lock shared by all trees keeps these copied selections from starting further copies.
 */
using ControlExtensions;
using FolderTree;
using ImageInterface;
using ReactiveUtility;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace ImageDebugger
{
	public static class FolderTreeSynchronizer
	{
		public static IDisposable BindSynchronizeFolderTreeSelection(FolderTreeProperty[] folderTreeProperties, FileViewProperty fileViewProperty)
		{
			var lockScope = new LockScope();
			return new CompositeDisposable(
				folderTreeProperties.Select(p1 =>
				{
					return p1.SelectedItems.ValueChangedAsObservable()
						.Skip(1)
						.Where(_ => !lockScope.Lock)
						.Where(_ => fileViewProperty.Synchronize.Value)
						.SubscribeWithCatch((selectedItems) =>
						{
							using (lockScope.CreateLockScope())
							{
								foreach (var p2 in folderTreeProperties.Where(p => !p.Equals(p1)))
								{
									// Matching is by the path below each folder's root, as the current
									// path synchronization does, and only nodes visible under the
									// target's current filter can become selected.
									var selectedPaths = selectedItems.Select(s => GetPathFromRoot(p1, s)).ToHashSet();
									var result = p2.FilteredItems.Value.Where(p => selectedPaths.Contains(GetPathFromRoot(p2, p))).ToArray();
									// The target's selection is replaced outright, so nodes
									// selected there without a match become deselected.
									p2.SelectedItems.SetValue(result);
								}
							}

						});
				})
			);

			// The tree's root is used as the base so that nodes in different folders compare by
			// relative path.
			static string GetPathFromRoot(FolderTreeProperty folderTree, FolderOrFileNodeValue node) =>
				new DisplayFilePath(node.Path, folderTree.FolderCellPath.Path, true).GetPathFromRoot();
		}
	}
}
