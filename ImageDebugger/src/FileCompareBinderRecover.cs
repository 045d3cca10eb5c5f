/*
 * Saves and restores a file-compare session through data contract serialization. The factory
 * reads, at the moment of saving, each file's compare setting and the current view, filter and
 * layout settings from the live properties. The recover object keeps them as serialized members
 * and rebuilds a FileCompareControlBinder from them. Only FileSettings is required; the other
 * members may be absent from stored data and fall back to their defaults on recovery.
 */
using FileInterface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace ImageDebugger
{
    [DataContract(Name = "FileCompareBinderRecover", Namespace = "")]
    public class FileCompareBinderRecover : ICompareBinderRecover
    {
        /// <summary>
        /// The data contract serializer does not run the constructor, so after loading, the
        /// optional fields below can be null; RecoverBinder substitutes defaults for them.
        /// </summary>
        [DataMember(Name = "FileSettings", IsRequired = true)]
        private readonly FileCompareSetting[] _fileSettings;
        [DataMember(Name = "FileViewSetting", IsRequired = false)]
        private readonly FileViewSetting _fileViewSetting;
        [DataMember(Name = "CompareGridFilterSetting", IsRequired = false)]
        private readonly CompareGridFilterSetting _compareGridFilterSetting;
        [DataMember(Name = "FileLayoutSetting", IsRequired = false)]
        private readonly FileLayoutSetting _fileLayoutSetting;

        public FileCompareBinderRecover(
            FileCompareSetting[] fileSettings,
            FileViewSetting fileViewSetting,
            CompareGridFilterSetting compareGridFilterSetting,
            FileLayoutSetting fileLayoutSetting)
        {
            _fileSettings = fileSettings;
            _fileViewSetting = fileViewSetting;
            _compareGridFilterSetting = compareGridFilterSetting;
            _fileLayoutSetting = fileLayoutSetting;
        }

        /// <summary>
        /// Keeps only settings whose file still exists on disk and throws CannotRecoverException
        /// when none remain; for example, three saved files with one deleted recover as a two-file
        /// compare.
        /// </summary>
        public IMainWindowControlBinder RecoverBinder()
        {
            var fileSettings = _fileSettings.Where(s => File.Exists(s.FilePath)).ToArray();

            if (!fileSettings.Any())
            {
                throw new CannotRecoverException();
            }

            return new FileCompareControlBinder(
                fileSettings,
                _fileViewSetting ?? FileViewSetting.Default,
                _compareGridFilterSetting ?? CompareGridFilterSetting.Empty,
                _fileLayoutSetting ?? FileLayoutSetting.Default);
        }

        /// <summary>
        /// Returns every saved path, including ones no longer on disk, unlike RecoverBinder.
        /// </summary>
        public IEnumerable<string> GetPaths()
        {
            return _fileSettings.Select(s => s.FilePath);
        }

        public PathTypeName PathTypeName => PathTypeName.ForFile;
    }

    public class FileCompareBinderRecoverFactory : IBinderRecoverFactory
    {
        private readonly FileImageProperty[] _fileImageProperties;
        private readonly CompareGridBindProperty<FileImageProperty, IDisposable> _compareGridBindProperty;
        private readonly FileLayoutProperty _fileLayoutProperty;

        public FileCompareBinderRecoverFactory(
            FileImageProperty[] fileImageProperties,
            CompareGridBindProperty<FileImageProperty, IDisposable> compareGridBindProperty,
            FileLayoutProperty fileLayoutProperty)
        {
            _fileImageProperties = fileImageProperties;
            _compareGridBindProperty = compareGridBindProperty;
            _fileLayoutProperty = fileLayoutProperty;
        }

        /// <summary>
        /// Reads the live properties on each call, so the snapshot reflects their state at that
        /// moment.
        /// </summary>
        public ICompareBinderRecover CreateRecover()
        {
            return new FileCompareBinderRecover(
                _fileImageProperties.Select(f => f.CreateFileCompareSetting()).ToArray(),
                _compareGridBindProperty.FileViewProperty.GetFileViewSetting(),
                _compareGridBindProperty.GetCompareGridFilterSetting(),
                _fileLayoutProperty.GetFileLayoutSetting());
        }
    }
}
