/*
 * Groups a histogram key with a summary key set. AddBefore derives both with one id and name, and
 * Dispose releases both plus the extra disposable, which owns the name when requested.
 */
using System.Reactive.Disposables;
using ImageInterface;
using ReactiveUtility;

namespace DataKeyValue;

public class DataKeyInformationSet(DataKey histogram, DataKeySummarySet summary, IDisposable disposable) : IDisposable
{
	private readonly DataKey _histogram = histogram;
	private readonly DataKeySummarySet _summary = summary;
	private readonly IDisposable _disposable = disposable;

	public DataKey Histogram => _histogram;
	public DataKeySummarySet Summary => _summary;

	public DataKeyInformationSet AddBefore(string id, IReadonlyReactiveProperty<string> name, bool disposeName) =>
		new(
			_histogram.AddBefore(id, name, false),
			_summary.AddBefore(id, name, false),
			disposeName ? name : Disposable.Empty
			);

	public void Dispose()
	{
		_histogram.Dispose();
		_summary.Dispose();
		_disposable.Dispose();
	}
}
