/*
 * Empty start view that accepts dropped paths and switches the main window to a file or folder
 * comparison.
 */
using ControlExtensions;
using System.Reactive.Disposables;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Reactive;

namespace ImageDebugger;

/// <summary>
/// EmptyImageControl.xaml の相互作用ロジック
/// </summary>
public partial class EmptyImageControl : UserControl
{
	public EmptyImageControl()
	{
		InitializeComponent();
	}

	public IDisposable Bind(Action<IMainWindowControlBinder> changeToNewControl, Window owner)
	{
		return new CompositeDisposable(
			GridFolderCompareMode.DropAsObservable().ToStringArrayObservable().SubscribeWithCatch(paths =>
			{
				// Paths that are neither an existing folder nor an existing file are ignored. Ties
				// go to file comparison: 2 files and 2 folders open a file compare, while 1 file
				// and 3 folders open a folder compare.
				var folderPaths = paths.Where(Directory.Exists).ToArray();
				var filePaths = paths.Where(File.Exists).ToArray();
				if (!folderPaths.Any() && !filePaths.Any()) return;
				if (filePaths.Length >= folderPaths.Length) changeToNewControl.Invoke(FileCompareControlBinder.CreateDefault(filePaths));
				else changeToNewControl.Invoke(ImageFileOpenSettings.CreateFolderCompareBinder(folderPaths, owner));
			})
		);
	}
}
