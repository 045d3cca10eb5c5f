/*
 * Places header cells on row 0 and data cells below it: one column per data key and one row per
 * distinct values entry, with indices taken from a DataKeyValueIndexDictionary.
 */
using ImageInterface;

namespace DataGridReport;

public class ColumnHeaderAllocator : IGridCellAllocator
{
    public int GetColumnCount(DataKeyValueIndexDictionary keyValues) =>
        keyValues.KeyToIndex.Count;

    /// <summary>
    /// The extra row is the header row at index 0.
    /// </summary>
    public int GetRowCount(DataKeyValueIndexDictionary keyValues) =>
        keyValues.ValueToIndex.Count + 1;

    public DataCellPosition GetHeaderCellPosition(DataKey dataKey, DataKeyValueIndexDictionary keyValues) =>
        new(keyValues.KeyToIndex[dataKey], 0);

    /// <summary>
    /// The values index is shifted by one so that data starts under the header. A key or values
    /// entry missing from the dictionaries makes the indexer throw KeyNotFoundException.
    /// </summary>
    public DataCellPosition GetDataCellPosition(DataCellKey dataCellKey, DataKeyValueIndexDictionary keyValues) =>
        new(
            keyValues.KeyToIndex[dataCellKey.DataKey],
            keyValues.ValueToIndex[dataCellKey.DataValues] + 1
        );

    public bool FixImageWidth => false;
    public bool FixImageHeight => true;
}
