/*
 * Builds the string DataTable shown in the chart values window. Series are grouped by the exact
 * sequence of file display names their points belong to. Each group gets a file-name column
 * followed by one column per series, plus a first row that repeats the headers, and there is one
 * row per point index. Numbers are written with DoubleTo8DigitString, and absent or null values
 * become empty strings.
 */
using System.Data;
using System.Linq;
using ControlExtensions;
using ImageDebuggerResource.Properties;

namespace Chart;

public static class ChartValueDataTableFactory
{
    private class SameFileNameValues
    {
        private readonly FileNamesKey _fileNames;
        private readonly ChartSeriesSet[] _values;

        public SameFileNameValues(FileNamesKey fileNames, ChartSeriesSet[] values)
        {
            _fileNames = fileNames;
            _values = values;
        }

        public FileNamesKey FileNames
        {
            get => _fileNames;
        }

        public ChartSeriesSet[] Values
        {
            get => _values;
        }
    }

    private class FileNamesKey
    {
        private readonly string[] _fileNames;

        public FileNamesKey(string[] fileNames)
        {
            _fileNames = fileNames;
        }

        public string[] FileNames => _fileNames;

        /// <summary>
        /// Equality needs the same names in the same order, while the hash uses only the count,
        /// which equal keys always share.
        /// </summary>
        protected bool Equals(FileNamesKey other)
        {
            return _fileNames.SequenceEqual(other._fileNames);
        }

        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(null, obj)) { return false; }

            if (ReferenceEquals(this, obj)) { return true; }

            if (obj.GetType() != GetType()) { return false; }

            return Equals((FileNamesKey)obj);
        }

        public override int GetHashCode()
        {
            return _fileNames.Length.GetHashCode();
        }
    }

    public static DataTable CreateChartValueDataTable(ChartSeriesSet[] values)
    {
        var dataTable = new DataTable("ChartValues");
        // Groups keep the order in which each file sequence first appears, as LINQ GroupBy does.
        var groups = DivideBySameFile(values);
        for (var i = 0; i < groups.Length; i++)
        {
            var group = groups[i];
            dataTable.Columns.Add($"FileName{i}", typeof(string));
            foreach (var cs in group.Values)
            {
                // Column names must be unique in the table, so series names must differ from each
                // other and from the FileName{i} names, or Columns.Add throws.
                dataTable.Columns.Add(cs.ChartSeriesKey.SeriesName.Value, typeof(string));
            }
        }

        // The first row holds the header text, with a localized file-name label for each group, so
        // the headers are part of the rows.
        var headerRow = dataTable.NewRow();
        var j = 0;
        foreach (var group in groups)
        {
            headerRow[j] = ImageDebuggerResource.Properties.Resources.Text_FileName;
            j++;
            foreach (var chartSeriesSet in group.Values)
            {
                headerRow[j] = chartSeriesSet.ChartSeriesKey.SeriesName.Value;
                j++;
            }
        }

        dataTable.Rows.Add(headerRow);

        // The row count follows the longest series, and an empty input gives no data rows.
        // Example: S1 and S2 over files [a,b] and S3 over [a,b,c] give columns FileName0, S1, S2,
        // FileName1, S3 and three rows. Row 2 is blank for the first group and holds c and the S3
        // value for the second.
        var maxIndex = values.Select(p => p.Properties.Length).DefaultIfEmpty(0).Max();
        for (var index = 0; index < maxIndex; index++)
        {
            var rowValue = dataTable.NewRow();
            j = 0;
            foreach (var group in groups)
            {
                // All series in a group share the same files, so the file name comes from the
                // group key, and a shorter group leaves it blank.
                rowValue[j] = index < group.FileNames.FileNames.Length
                    ? group.FileNames.FileNames[index]
                    : "";
                j++;
                foreach (var chartSeriesSet in group.Values)
                {
                    var properties = chartSeriesSet.Properties;
                    rowValue[j] = index >= properties.Length
                        ? ""
                        : properties[index].ValueProperty.Value?.DoubleTo8DigitString() ?? "";
                    j++;

                }
            }

            dataTable.Rows.Add(rowValue);
        }

        return dataTable;
    }

    private static SameFileNameValues[] DivideBySameFile(ChartSeriesSet[] values)
    {
        // The key holds each series' file display names in point order, and series with identical
        // name arrays fall into one group.
        return values.Select(p => new KeyValuePair<FileNamesKey, ChartSeriesSet>
        (new(p.Properties.Select(v => v.ChartFile.DisplayName).ToArray()), p))
            .GroupBy(p => p.Key).Select(g => new SameFileNameValues(g.Key, g.Select(p => p.Value).ToArray())).ToArray();
    }
}
