/*
 * Maps a key to a data grid cell position and gives the grid's headers and size.
 */
using DataGridReport;

namespace ImageDebugger;

public interface IGridLayoutGetter<TKey>
{
    DataCellPosition GetDataCellPosition(TKey key);
    DataGridHeaderAndSize GetDataGridSize();
}
