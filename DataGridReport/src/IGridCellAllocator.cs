using ImageInterface;

namespace DataGridReport
{
/// <summary>
/// グリッド上のセル配置を決定するアロケータが実装するインターフェース。
/// </summary>
public interface IGridCellAllocator
{
/// <summary>
/// グリッド列数取得メソッド。
/// </summary>
/// <param name="keyValues">グリッドインデックス辞書オブジェクト。</param>
/// <returns>グリッド列数。</returns>
int GetColumnCount( DataKeyValueIndexDictionary keyValues);

/// <summary>
/// グリッド行数取得メソッド。
/// </summary>
/// <param name="keyValues">グリッドインデックス辞書オブジェクト。</param>
/// <returns>グリッド行数。</returns>
int GetRowCount( DataKeyValueIndexDictionary keyValues);

/// <summary>
/// 対象データキー値に対するヘッダーセル取得メソッド。
/// </summary>
/// <param name="dataKey">データキー値。</param>
/// <param name="keyValues">グリッドインデックス辞書オブジェクト。</param>
/// <returns>セル配置位置。</returns>
DataCellPosition GetHeaderCellPosition( DataKey dataKey,
DataKeyValueIndexDictionary keyValues);

/// <summary>
/// データキー値とデータ値に対するセル取得メソッド。
/// </summary>
/// <param name="dataCellKey">データセルキー値。</param>
/// <param name="keyValues">グリッドインデックス辞書オブジェクト。</param>
/// <returns>セル配置位置。</returns>
DataCellPosition GetDataCellPosition( DataCellKey dataCellKey,
DataKeyValueIndexDictionary keyValues);

/// <summary>
/// Excelエクスポート時の横サイズ固定化フラグ。
/// </summary>
bool FixImageWidth { get; }

/// <summary>
/// Excelエクスポート時の縦サイズ固定化フラグ。
/// </summary>
bool FixImageHeight { get; }
}
}
