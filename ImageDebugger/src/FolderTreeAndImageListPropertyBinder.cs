/*
 * Supplies the folder-pane UI to the comparison view: a control per
 * FolderTreeAndImageListProperty, a cell layout binder, a side bar selector and a header menu, all
 * sharing one FolderLayoutProperty. BindSynchronize links panes, so a tree selection or current
 * path change in one pane is pushed to the others while fileViewProperty.Synchronize is true.
 */
using ControlExtensions;
using FolderTree;
using GridLayout;
using ReactiveUtility;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using ImageInterface;
using ImageDebuggerResource.Properties;
using RenderImage;

namespace ImageDebugger
{
	public class FolderTreeAndImageListPropertyBinder : IFileComparablePropertyBinder<FolderTreeAndImageListProperty, FolderAndImageListBind>
	{
		private readonly FolderLayoutProperty _folderLayoutProperty;

		public FolderTreeAndImageListPropertyBinder(FolderLayoutProperty folderLayoutProperty)
		{
			_folderLayoutProperty = folderLayoutProperty;
		}

		public BindableControl<UIElement, FolderAndImageListBind> GetBindableControl(FolderTreeAndImageListProperty property, FileViewProperty fileViewProperty)
		{
			var control = new FolderTreeAndImageListControl();
			// The bind is passed as a delegate, so binding happens when BindableControl invokes
			// it, not here.
			return new BindableControl<UIElement, FolderAndImageListBind>(control, () => control.Bind(property, fileViewProperty, _folderLayoutProperty));
		}

		public string FileFolderFilterButtonName => ImageDebuggerResource.Properties.Resources.ToggleButton_FolderListHeader;

		/// <summary>
		/// Each access creates a new layout binder over the shared layout property.
		/// </summary>
		public ICellLayoutBinder<FolderTreeAndImageListProperty, FolderAndImageListBind> CellLayoutBinder => new FolderCellLayoutBinder(_folderLayoutProperty);

		private class FolderCellLayoutBinder : ICellLayoutBinder<FolderTreeAndImageListProperty, FolderAndImageListBind>
		{
			private readonly FolderLayoutProperty _folderLayoutProperty;

			public FolderCellLayoutBinder(FolderLayoutProperty folderLayoutProperty)
			{
				_folderLayoutProperty = folderLayoutProperty;
			}

			public GridLayoutProperty GridLayoutProperty => _folderLayoutProperty.CellLayoutProperty;

			public IReactiveProperty<GridLayoutSetting> LayoutSettingProperty => _folderLayoutProperty.CellLayoutProperty.LayoutSettingProperty;

			public string[] CreateDisplayNameCandidates(PropertyAndBind<FolderTreeAndImageListProperty, FolderAndImageListBind>[] displayItems)
			{
				// One candidate per item, in input order, taken from each pane's folder path.
				return [.. displayItems
					.Select(c => c.Bind)
					.Select(f => f.Property.Path.GetDisplayString())];
			}

			public IReactiveProperty<bool> HeaderVisible => _folderLayoutProperty.FolderHeaderVisible;

			public string HeaderVisibleText => ImageDebuggerResource.Properties.Resources.Text_Show_ShowFolderName;
		}

		public IDisposable BindSynchronize(FolderTreeAndImageListProperty[] properties, FileViewProperty fileViewProperty)
		{
			return new CompositeDisposable
			(
				FolderTreeSynchronizer.BindSynchronizeFolderTreeSelection(properties.Select(p => p.FolderTreeProperty).ToArray(), fileViewProperty),
				BindSynchronizeFolderCurrentPath(properties, fileViewProperty)
			);
		}

		private static CompositeDisposable BindSynchronizeFolderCurrentPath(FolderTreeAndImageListProperty[] properties, FileViewProperty fileViewProperty)
		{
			// The lock scope is shared by all panes. A change is handled only while it is not
			// locked, and the push holds it. So the other panes' own change events are filtered
			// out instead of echoing back. With panes A, B and C, a change in A updates B and C
			// once.
			var lockScope = new LockScope();
			return new CompositeDisposable(
				properties.Select(p1 =>
				{
					return p1.CurrentSinglePath.CurrentPath.ValueChangedAsObservable()
						.Where(_ => !lockScope.Lock)
						.Where(_ => fileViewProperty.Synchronize.Value)
						.SubscribeWithCatch((currentPath) =>
						{
							using (lockScope.CreateLockScope())
							{
								// The property class does not override Equals, so this excludes
								// the source pane by reference.
								foreach (var p2 in properties.Where(p => !p.Equals(p1)))
								{
									// Panes that lack a matching path keep their current path.
									p2.SynchronizeCurrentPathIfPossible(currentPath);
								}
							}
						});
				})
			);
		}

		public SideBarLayoutSelector SideBarLayoutSelector => new(new ChartLayoutSelectorFolder(_folderLayoutProperty));

		public ControlAndBind<UIElement, IDisposable> CreateCompareHeaderMenu(FolderTreeAndImageListProperty[] properties)
		{
			var control = new FolderCompareMenuControl();
			// Unlike GetBindableControl, the menu is bound immediately and its disposable is
			// returned with the control.
			return new ControlAndBind<UIElement, IDisposable>(control, control.Bind(properties, _folderLayoutProperty));
		}
	}
}
