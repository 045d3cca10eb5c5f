/*
 * Turns the compare grid's current binds into export data: a flat table for an Excel-style report,
 * and a list of positioned image cells for a data-grid view. Both paths start from
 * _compareGridBindProperty.GetBinds(). Each outer bind stands for one grid cell, a file or a
 * folder, and its GetInnerBinds() yields the loaded files inside that cell. The grid view resolves
 * two levels of position: the outer cell from the grid's layout getter, and the inner cell from
 * each bind's own layout getter, dropping any bind whose position comes back null. The class also
 * takes ownership of the properties and resources passed to it and releases them together in
 * Dispose.
 */
using ControlExtensions;
using DataGridReport;
using DataKeyValue;
using FileInterface;
using FolderTree;
using ImageInterface;
using RenderImage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace ImageDebugger
{
    /// <summary>
    /// TProperty must be a disposable class because Dispose releases each entry of _properties.
    /// </summary>
    public class ExportableMainControlBind<TProperty, TBind> : IMainControlBind, IDisposable where TProperty : class, IFileComparableProperty, IDisposable where TBind : IDisposable
    {
        /// <summary>
        /// Pairs an outer grid bind with the outer cell it resolved to, so the two travel together
        /// through the LINQ pipeline.
        /// </summary>
        private class FilesWithPosition
        {
            public FilesWithPosition(CompositeFileListPropertyBind file, DataCellPosition cellPosition)
            {
                File = file;
                CellPosition = cellPosition;
            }

            public CompositeFileListPropertyBind File { get; }

            public DataCellPosition CellPosition { get; }
        }

        /// <summary>
        /// One loaded file with both its outer cell and its position inside that cell's inner grid;
        /// built only when the inner position resolved.
        /// </summary>
        private class FileWithPositions
        {
            public FileWithPositions(FileLoadingBind file, DataCellPosition cellPosition, DataCellPosition innerCellPosition)
            {
                File = file;
                CellPosition = cellPosition;
                InnerCellPosition = innerCellPosition;
            }

            public FileLoadingBind File { get; }

            public DataCellPosition CellPosition { get; }

            public DataCellPosition InnerCellPosition { get; }
        }

        private readonly TProperty[] _properties;
        private readonly CompareGridBindProperty<TProperty, TBind> _compareGridBindProperty;
        private readonly IFileFolderLayoutProperty _fileLayoutProperty;
        private readonly FileViewProperty _fileViewProperty;
        private readonly IDisposable _resources;
        private readonly DataKeys _dataKeys;

        public ExportableMainControlBind(TProperty[] properties, CompareGridBindProperty<TProperty, TBind> compareGridBindProperty, IFileFolderLayoutProperty fileLayoutProperty, FileViewProperty fileViewProperty, IDisposable resources)
        {
            _properties = properties;
            _compareGridBindProperty = compareGridBindProperty;
            _fileLayoutProperty = fileLayoutProperty;
            _fileViewProperty = fileViewProperty;
            _resources = resources;
            // Read once here and reused by both export paths to turn display paths into data
            // values.
            _dataKeys = _fileViewProperty.ImageFileViewProperties.SideBarProperty.DataKeys;
        }

        public bool CanExcelExport => true;

        /// <summary>
        /// Builds one row per loaded file across all cells, merging the file's own data values with
        /// the values derived from its display path; ToDictionary throws if the two sets share a
        /// key. Columns come from the side bar setting but are narrowed to keys found in at least
        /// one row, so a column no file has a value for is left out. The title is the file name
        /// part of the first file's root folder, or empty when there are no files.
        /// </summary>
        public DataList CreateExcelReportDataList()
        {
            var fileBinds = _compareGridBindProperty.GetBinds().SelectMany(c => c.GetInnerBinds()).ToArray();

            var values = fileBinds.Select(file =>
            {
                var dataValues = file.PropertyBind.Value.Source.CreateDataValues();
                var fileNameValues = file.DisplayFilePath.ToDataValue(_dataKeys);
                return new DataValues(dataValues.Concat(fileNameValues).ToDictionary(p => p.Key, p => p.Value));
            })
            .ToArray();

            var allColumns = RenderImage.ImageDataKeysFactory.CreateDataKeys(_compareGridBindProperty.FileViewProperty.GetFileViewSetting().ImageSideBarSetting, _dataKeys).ToArray();

            // Distinct keys across all rows, kept in a dictionary for quick lookup by the column
            // filter below.
            var allExistDataKeys = values.SelectMany(d => d.Dictionary.Keys).Distinct().ToDictionary(p => p, p => p);

            var firstFile = fileBinds.FirstOrDefault();

            return new DataList(allColumns.Where(p => allExistDataKeys.ContainsKey(p.Key)).ToDictionary(p => p.Key, p => p.Value), values, Path.GetFileName(firstFile?.DisplayFilePath.RootFolder ?? ""));
        }

        /// <summary>
        /// Returns null when no outer bind gets a cell position, or when the positioned cells hold
        /// no files at all. Otherwise yields one DataValuesWithPosition per file that also resolves
        /// in its cell's inner grid.
        /// </summary>
        public DataGridListValues CreateDataGridListValues()
        {
            var cellGridLayoutGetter = _compareGridBindProperty.GetGridLayoutGetter();

            var cellPositionAndFiles = _compareGridBindProperty.GetBinds().Select(f =>
            {
                var pos = cellGridLayoutGetter.GetDataCellPosition(f.CellPath);
                return pos == null ? null : new FilesWithPosition(f, pos);
            })
            .Where(f => f != null)
            .Select(f => f!)
            .ToArray();

            // Binds whose CellPath got no position from the layout were dropped above, so an empty
            // array means no cell is placed.
            if (!cellPositionAndFiles.Any())
            {
                return null;
            }

            // Used only for the title's root folder. It is taken from every positioned cell,
            // whether or not its files resolve in an inner grid.
            var firstFile = cellPositionAndFiles.SelectMany(f => f.File.GetInnerBinds()).FirstOrDefault();

            if (firstFile == null)
            {
                return null;
            }

            // Each cell's own inner grid size, combined below into one inner grid that fits every
            // cell.
            var sizes = cellPositionAndFiles.Select(f => f.File.GetGridLayoutGetter().GetDataGridSize()).ToArray();

            var files = cellPositionAndFiles.SelectMany(files =>
            {
                var innerCellGridLayoutGetter = files.File.GetGridLayoutGetter();

                return files.File.GetInnerBinds().Select(file =>
                {
                    var pos = innerCellGridLayoutGetter.GetDataCellPosition(file.DisplayFilePath);
                    return pos == null ? null : new FileWithPositions(file, files.CellPosition, pos);
                })
                .Where(f => f != null)
                .Select(f => f!);
            })
            .Select(fileWithCellPositions =>
            {
                var bindFile = fileWithCellPositions.File;
                var file = bindFile.PropertyBind.Value.Source;
                // The last of these values becomes the cell label; Last() throws if ToDataValue
                // yields none.
                var filePathDataValues = bindFile.DisplayFilePath.ToDataValue(_dataKeys);
                // A null footer text gives a null footer value rather than an empty text value.
                var footerText = file.GetFooterText();

                return new DataValuesWithPosition(
                file.GetCurrentImageData(),
                filePathDataValues.Last().Value,
                footerText == null ? null : DataValue.ForText(footerText),
                bindFile.PropertyBind.Value.GetThumbnail(),
                fileWithCellPositions.CellPosition,
                fileWithCellPositions.InnerCellPosition);
            })
            .ToArray();

            // Folder cells contribute their display string as a header keyed by cell position;
            // ToDictionary throws if two folder binds share a position.
            var folders = cellPositionAndFiles.Where(f => f.File.CellPath.IsFolder)
                .ToDictionary(file => file.CellPosition, file => file.File.CellPath.GetDisplayString());

            // Size of the outer grid, as opposed to the inner grid built from sizes below.
            var size = cellGridLayoutGetter.GetDataGridSize();

            // The inner grid takes the most columns and the most rows over all cells, with the
            // column headers of the widest cell and the row headers of the tallest; MaxBy gives
            // null on an empty list, hence the fallback.
            var widest = sizes.MaxBy(s => s.Size.ColumnCount);
            var tallest = sizes.MaxBy(s => s.Size.RowCount);
            var innerGridSize = widest is null || tallest is null ? null
                : new DataGridHeaderAndSize(new DataGridSize(widest.Size.ColumnCount, tallest.Size.RowCount), widest.ColumnHeaders, tallest.RowHeaders);

            return new DataGridListValues(
                files,
                new DataGridHeaders(folders, _fileLayoutProperty.GetDataHeaderDefaultValues()),
                size,
                innerGridSize ?? DataGridHeaderAndSize.Empty,
                Path.GetFileName(firstFile.DisplayFilePath.RootFolder)
                );
        }

        /// <summary>
        /// Releases the compare grid bind first, then each property, then the layout property, the
        /// view property and the extra resources; everything given to the constructor is owned and
        /// disposed here.
        /// </summary>
        public void Dispose()
        {
            _compareGridBindProperty.Dispose();
            foreach (var property in _properties)
            {
                property.Dispose();
            }

            _fileLayoutProperty.Dispose();
            _fileViewProperty.Dispose();
            _resources.Dispose();
        }
    }

}
