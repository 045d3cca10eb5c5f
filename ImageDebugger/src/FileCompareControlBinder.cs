/*
 * Builds the file-compare main view: a CompareGridControl bound to one FileImageProperty per saved
 * setting, plus the objects that export the view and later restore it. CreateControlAndBind
 * creates the shared layout and view properties first, because each file property and the grid
 * bind take them as input. It then hands every disposable it created to the returned
 * ExportableMainControlBind, which releases them together.
 */
using FileFolderFilter;
using FileInterface;
using FolderTree;
using ImageInterface;
using ReactiveUtility;
using RenderImage;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;

namespace ImageDebugger
{
    public class FileCompareControlBinder : IMainWindowControlBinder
    {
        private readonly FileCompareSetting[] _fileCompareSettings;
        private readonly FileViewSetting _fileViewSetting;
        private readonly CompareGridFilterSetting _compareGridFilterSetting;
        private readonly FileLayoutSetting _fileLayoutSetting;

        public FileCompareControlBinder(FileCompareSetting[] fileCompareSettings, FileViewSetting fileViewSetting, CompareGridFilterSetting compareGridFilterSetting, FileLayoutSetting fileLayoutSetting)
        {
            _fileCompareSettings = fileCompareSettings;
            _fileViewSetting = fileViewSetting;
            _compareGridFilterSetting = compareGridFilterSetting;
            _fileLayoutSetting = fileLayoutSetting;
        }

        public (Control control, IMainControlBind main, IBinderRecoverFactory recover) CreateControlAndBind(Action<IMainWindowControlBinder> changeToNewControl, LicenseProperty licenseProperty, Window owner)
        {
            var control = new CompareGridControl();
            var fileLayoutProperty = new FileLayoutProperty(_fileLayoutSetting);
            var fileViewProperty = new FileViewProperty(_fileViewSetting, fileLayoutProperty, licenseProperty);
            // One reference holder shared by all file properties; each of them sees only the
            // derived FileProperty value, which is null while the holder is null.
            var referenceFileImageProperty = new ReactiveProperty<FileImageProperty?>(null);
            var referenceFileProperty = referenceFileImageProperty.ToReadonlyReactiveProperty(r => r?.FileProperty.Value);
            var properties = _fileCompareSettings.Select(s => new FileImageProperty(s, fileViewProperty, referenceFileProperty)).ToArray();
            var compareGridBindProperty = control.Bind(properties, referenceFileImageProperty, new FileImagePropertyBinder(fileLayoutProperty), fileViewProperty, _compareGridFilterSetting, licenseProperty);
            // The export bind and the recover factory receive the same properties and
            // compareGridBindProperty; the reactive reference pair is disposed with the export
            // bind through the CompositeDisposable.
            return (control, new ExportableMainControlBind<FileImageProperty, IDisposable>(properties, compareGridBindProperty, fileLayoutProperty, fileViewProperty, new CompositeDisposable(referenceFileProperty, referenceFileImageProperty)), new FileCompareBinderRecoverFactory(properties, compareGridBindProperty, fileLayoutProperty));
        }

        /// <summary>
        /// Opens the given paths with default per-file and view settings and an empty filter.
        /// </summary>
        public static FileCompareControlBinder CreateDefault(string[] filePaths)
        {
            return new FileCompareControlBinder(filePaths.Select(FileCompareSetting.CreateDefault).ToArray(), FileViewSetting.Default, CompareGridFilterSetting.Empty, FileLayoutSetting.Default);
        }
    }
}
