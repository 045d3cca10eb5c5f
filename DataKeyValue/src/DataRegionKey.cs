/*
 * Pairs a data key with the region it labels; disposing releases only the data key.
 */
using ImageInterface;

namespace DataKeyValue;

public class DataRegionKey(DataKey dataKey, RegionKey regionKey) :
	IDisposable
{
	private readonly DataKey _dataKey = dataKey;
	private readonly RegionKey _regionKey = regionKey;

	public DataKey DataKey => _dataKey;
	public RegionKey RegionKey => _regionKey;

	public void Dispose() => _dataKey.Dispose();
}
