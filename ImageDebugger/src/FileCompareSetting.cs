/*
 * Serializable per-file compare setting: a required file path plus optional composite bind values
 * and per-file settings. The optional members may be missing from stored data and so be null after
 * loading; their getters return the Empty instances instead.
 */
using FileInterface;
using System.Runtime.Serialization;

namespace ImageDebugger
{
    [DataContract(Name = "FileCompareSetting", Namespace = "")]
    public class FileCompareSetting
    {
        [DataMember(Name = "FilePath", IsRequired = true)]
        private readonly string _filePath;
        [DataMember(Name = "CompositeBindValues", IsRequired = false)]
        private readonly CompositeBindValues _compositeBindValues;
        [DataMember(Name = "FileAndSettings", IsRequired = false)]
        private readonly FileAndSettings _fileAndSettings;

        public FileCompareSetting(string filePath, CompositeBindValues compositeBindValues, FileAndSettings fileAndSettings)
        {
            _filePath = filePath;
            _compositeBindValues = compositeBindValues;
            _fileAndSettings = fileAndSettings;
        }

        public string FilePath => _filePath;

        public CompositeBindValues CompositeBindValues => _compositeBindValues ?? CompositeBindValues.Empty;

        public FileAndSettings FileAndSettings => _fileAndSettings ?? FileAndSettings.Empty;

        /// <summary>
        /// The form CreateDefault on FileCompareControlBinder uses for paths opened without saved
        /// settings.
        /// </summary>
        public static FileCompareSetting CreateDefault(string filePath)
        {
            return new FileCompareSetting(filePath, CompositeBindValues.Empty, FileAndSettings.Empty);
        }
    }
}
