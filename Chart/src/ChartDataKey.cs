/*
 * Pairs a DataKey with the OxyColor its line is drawn in, and equality and hashing use both parts,
 * so the same key in another color is a different entry. GetDataKeys expands a
 * DataKeyColorValueSet into five entries in the order Gray, R, G, B, A.
 */
using ImageInterface;
using OxyPlot;

namespace Chart;

public class ChartDataKey
{
    private readonly DataKey _dataKey;
    private readonly OxyColor _color;

    private ChartDataKey(DataKey dataKey, OxyColor color)
    {
        _dataKey = dataKey;
        _color = color;
    }

    public DataKey DataKey => _dataKey;

    public OxyColor Color => _color;

    protected bool Equals(ChartDataKey other)
    {
        return _dataKey.Equals(other._dataKey) && _color.Equals(other._color);
    }

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj)) { return false; }

        if (ReferenceEquals(this, obj)) { return true; }

        if (obj.GetType() != GetType()) { return false; }

        return Equals((ChartDataKey)obj);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(_dataKey, _color);
    }

    /// <summary>
    /// Gray and A both get black, so those two entries differ only by their DataKey.
    /// </summary>
    public static IEnumerable<ChartDataKey> GetDataKeys(DataKeyColorValueSet set)
    {
        return
        [
            new(set.Gray, OxyColors.Black),
            new(set.R, OxyColors.Red),
            new(set.G, OxyColors.Green),
            new(set.B, OxyColors.Blue),
            new(set.A, OxyColors.Black)
        ];
    }
}
