using ImageInterface;
using System.Windows;

namespace DataGridReport
{
/// <summary>
/// 先頭の行にデータキー値を並べ、先頭列にデータ値を並べるアロケータクラス。
/// </summary>
public class RowHeaderAllocator : IGridCellAllocator
{
/// <summary>
/// グリッド列数取得メソッド。
/// </summary>
/// <param name="keyValues">グリッドインデックス辞書オブジェクト。</param>
/// <returns>グリッド列数。</returns>
public int GetColumnCount( DataKeyValueIndexDictionary keyValues)
{
// One extra column is reserved for the header cells. For example, 4 distinct values give 5
// columns.
return keyValues.ValueToIndex.Count + 1;
}

/// <summary>
/// グリッド行数取得メソット。
/// </summary>
/// <param name="keyValues">グリッドインデックス辞書オブジェクト。</param>
/// <returns>グリッド行数。</returns>
public int GetRowCount( DataKeyValueIndexDictionary keyValues)
{
// Each key gets exactly one row, with no extra header row. An empty key dictionary gives 0 rows.
return keyValues.KeyToIndex.Count;
}

/// <summary>
/// 対象データキー値に対するヘッダーセル取得メソッド。
/// </summary>
/// <param name="dataKey">データキー値。</param>
/// <param name="keyValues">グリッドインデックス辞書オブジェクト。</param>
/// <returns>セル配置位置。</returns>
public DataCellPosition GetHeaderCellPosition( DataKey dataKey,
DataKeyValueIndexDictionary keyValues)
{
// Headers always use slot 0. A key missing from KeyToIndex throws from the dictionary lookup.
return new DataCellPosition
(
0,
keyValues.KeyToIndex[ dataKey]
);
}

/// <summary>
/// データキー値とデータ値に対するセル取得メソット。
/// </summary>
/// <param name="dataCellKey">データセルキー値。</param>
/// <param name="keyValues">グリッドインデックス辞書オブジェクト。</param>
/// <returns>セル配置位置。</returns>
public DataCellPosition GetDataCellPosition( DataCellKey dataCellKey,
DataKeyValueIndexDictionary keyValues)
{
// Value indexes are shifted by one because slot 0 holds the headers. For example, value index 2
// lands at 3.
return new DataCellPosition
(
keyValues.ValueToIndex[ dataCellKey.DataValues] + 1,
keyValues.KeyToIndex[ dataCellKey.DataKey]
);
}

/// <summary>
/// Excelエクスポート時の横サイズ固定化フラグ。
/// </summary>
public bool FixImageWidth => true;

/// <summary>
/// Excelエクスポート時の縦サイズ固定化フラグ。
/// </summary>
public bool FixImageHeight => false;
}
}
