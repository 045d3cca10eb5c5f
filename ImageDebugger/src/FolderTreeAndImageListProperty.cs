/*
 * Holds the state of one folder pane: a filtered folder tree, the set of loaded file contents,
 * per-file settings, and the selected path shared with other panes. The constructor builds these
 * from a FolderCompareSetting and wires two subscriptions. One picks a selected path when the
 * loaded file set changes. The other refilters the tree when the filter text changes.
 * CreateFolderCompareSetting turns the live state back into a setting.
 */
using ControlExtensions;
using FileInterface;
using FolderTree;
using ReactiveUtility;
using System;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using TextFilter;
using ImageInterface;

namespace ImageDebugger
{
	public class FolderTreeAndImageListProperty : IDisposable, IFileComparableProperty
	{
		private readonly IReadonlyReactiveProperty<FileContentPropertySet?> _referenceFileProperty;
		/// <summary>
		/// 画像名のリストと内容の一致する、フォルダツリーの統計を持つプロパティ
		/// </summary>
		private readonly FolderTreeProperty _folderTreeProperty;
		/// <summary>
		/// 複合表示に使うプロパティ
		/// </summary>
		private readonly ReactiveProperty<CompositeFileListPropertyBind?> _fileBind;
		/// <summary>
		/// 実際に読み込んだファイル情報を持つ、結合されないプロパティ
		/// </summary>
		private readonly ReactivePropertyForDisposable<FileContentPropertySet?> _fileContentSetProperty;
		/// <summary>
		/// フォルダーフィルターの文字
		/// </summary>
		private readonly ReactiveProperty<string?> _filterTextProperty;
		/// <summary>
		/// ファイルごとの描画に使う設定
		/// </summary>
		private readonly ReactiveProperty<FileAndSettings?> _temporaryFileSettings;
		/// <summary>
		/// ファイルごとの構成物のリスト。ファイル選択に使用。
		/// </summary>
		private readonly FilePropertyList _filePropertyList;
		/// <summary>
		/// フォルダ間で同期する選択中パス
		/// </summary>
		private readonly CurrentPathProperty<DisplayFilePath?> _currentPath;

		private readonly IDisposable _bind;

		public FolderTreeAndImageListProperty(
			FolderCompareSetting setting,
			IReadonlyReactiveProperty<FileContentPropertySet?> referenceFileProperty,
			ReactiveProperty<string?> filterTextProperty,
			IReadonlyReactiveProperty<IFileSelectMode?> selectMode)
		{
			// The filter text property comes from the caller, so Dispose does not dispose it; the
			// tree gets only its current value at construction.
			_filterTextProperty = filterTextProperty;
			_currentPath = new CurrentPathProperty<DisplayFilePath?>(setting.SingleSelectedPath);

			_folderTreeProperty = new FolderTreeProperty(setting.FolderPath, setting.SelectFiles.SelectedFiles, _filterTextProperty.Value, selectMode);
			_fileBind = new ReactiveProperty<CompositeFileListPropertyBind?>(null);
			// Starts as an empty file set that keeps the setting's composite bind values;
			// SynchronizeCurrentPathIfPossible and CreateFolderCompareSetting read Value with !
			// and expect it non-null.
			_fileContentSetProperty = new ReactivePropertyForDisposable<FileContentPropertySet?>(
				new FileContentPropertySet(CellPath.Empty, [], new DisposableList<FileReferenceProperty>([]), setting.CompositeBindValues)
			);
			_temporaryFileSettings = new ReactiveProperty<FileAndSettings?>(setting.FileAndSettings);
			_filePropertyList = new FilePropertyList([
				_fileContentSetProperty,
			]);

			// The combiner returns its first argument, so the merged value is always the reference
			// file set's value and this pane's own value is dropped.
			_referenceFileProperty = referenceFileProperty.MergeReadonlyReactiveProperty(
				_fileContentSetProperty,
				(r, _) =>
				{
					return r;
				}
			);
			_bind = new CompositeDisposable(
				// フォルダ情報変更時に現在選択中のパスが無ければ選択する
				_fileContentSetProperty.ValueChangedAsObservable().SubscribeWithCatch((f) =>
				{
					// Keys and values are the same DisplayFilePath; ToDictionary throws if two
					// loaded files share one.
					var displayFilePathDictionary = f.FileContentProperties.ToDictionary(
						p => p.DisplayFilePath,
						p => p.DisplayFilePath
					);
					var currentPath = _currentPath.CurrentPath.Value;
					// The path is replaced only when it is null or not among the loaded files. For
					// example, with a and b loaded and no current path, a is selected, while a
					// current path of b is kept. With no files loaded, the old path stays.
					if (currentPath is null || !displayFilePathDictionary.ContainsKey(currentPath))
					{
						if (displayFilePathDictionary.Any())
						{
							_currentPath.CurrentPath.SetValue(displayFilePathDictionary.First().Key);
						}
					}
				}),
				// フィルター変更時
				_filterTextProperty.ValueChangedAsObservable().DistinctUntilChanged().SubscribeWithCatch((filterText) =>
				{
					var textFilter = new TextFilterExecutor(filterText);
					// Filtering always starts from AllItems rather than the last result, so
					// loosening the filter brings items back.
					FolderOrFileNodeValue[] result = [.. _folderTreeProperty.AllItems.Where(t => textFilter.GetBool(t.GetDisplayName()))];
					_folderTreeProperty.FilteredItems.SetValue(result);
				})
			);
		}

		public FolderTreeProperty FolderTreeProperty => _folderTreeProperty;

		public ReactiveProperty<CompositeFileListPropertyBind?> FileBind => _fileBind;

		public IReadonlyReactiveProperty<FileContentPropertySet?> FileProperty => _fileContentSetProperty;

		public CellPath Path => _folderTreeProperty.FolderCellPath;

		public IReactiveProperty<FileContentPropertySet?> FileContentSetProperty => _fileContentSetProperty;

		public ReactiveProperty<string?> FilterTextProperty => _filterTextProperty;

		public ReactiveProperty<FileAndSettings?> TemporaryFileSettings => _temporaryFileSettings;

		public FilePropertyList FilePropertyList => _filePropertyList;

		public CurrentPathProperty<DisplayFilePath?> CurrentSinglePath => _currentPath;

		public IReadonlyReactiveProperty<FileContentPropertySet?> ReferenceFileProperty => _referenceFileProperty;

		public void SynchronizeCurrentPathIfPossible(DisplayFilePath? target)
		{
			if (target is null)
			{
				return;
			}
			// Matches by the path below each folder's root, so the same relative file in another
			// folder is found; throws if two loaded files share that path.
			var displayPathDictionary = _fileContentSetProperty.Value!.FileContentProperties.Select(f => f.DisplayFilePath).ToDictionary(f => f.GetPathFromRoot(), f => f);
			// A target with no counterpart here leaves the current path unchanged.
			if (displayPathDictionary.TryGetValue(target.GetPathFromRoot(), out DisplayFilePath? t))
			{
				_currentPath.CurrentPath.SetValue(t);
			}
		}

		public FolderCompareSetting CreateFolderCompareSetting()
		{
			// Selected files are taken from the loaded file contents, not from the tree selection.
			return new FolderCompareSetting(
				_folderTreeProperty.FolderCellPath.Path,
				new FolderCompareSelectFiles(
					_fileContentSetProperty.Value!.FileContentProperties.Select(f => new FileInFolderCompareSetting(f.FolderOrFileNodeKey)).ToArray()
				),
				_fileContentSetProperty.Value.GetCurrentCompositeBindValues(),
				_fileContentSetProperty.Value.GetCurrentFileSettings(),
				_currentPath.CurrentPath.Value
			);
		}

		public void Dispose()
		{
			// Subscriptions go first so no handler runs against an already disposed property.
			_bind.Dispose();
			_folderTreeProperty.Dispose();
			// The bind held inside _fileBind is disposed before the property holding it.
			_fileBind.Value?.Dispose();
			_fileBind.Dispose();
			_fileContentSetProperty.Dispose();
			_temporaryFileSettings.Dispose();
			_filePropertyList.Dispose();
			_currentPath.Dispose();
			_referenceFileProperty.Dispose();
		}
	}
}
