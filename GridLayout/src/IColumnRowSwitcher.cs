/*
 * Declares the choices that depend on orientation: grid size, cell position, which header receives
 * the names, and how invalid keys map to controls. The column and row switchers implement it.
 */
namespace GridLayout;

public interface IColumnRowSwitcher
{
    (int ColumnCount, int RowCount) GetColumnRowCount(int nameLength, int itemCount);
    GridPosition GetGridPosition(int nameIndex, int itemIndex);
    string[]? GetColumnNames(string[] names);
    string[]? GetRowNames(string[] names);
    T GetInvalidKey<T>(T[] invalidKeys, int invalidTotalCount, int invalidControlIndex);
}
