/*
 * Declares how one list of names maps onto a single grid axis: column and row counts, item
 * positions, header names for each axis, and choosing an invalid key.
 */
namespace GridLayout
{
    public interface IColumnRowSwitcher
    {
        /// <summary>
        /// 列数と行数を取得
        /// </summary>
        /// <returns>列数 x 行数</returns>
        (int, int) GetColumnRowCount(int nameLength, int itemCount);
        GridPosition GetGridPosition(int nameIndex, int itemIndex);
        string[] GetColumnNames(string[] names);
        string[] GetRowNames(string[] names);
        T GetInvalidKey<T>(T[] invalidKeys, int invalidTotalCount, int invalidControlIndex);
    }
}
