/*
 * Wrappers that own a group of disposables and dispose each of them in one Dispose call.
 */
namespace ControlExtensions;

public class DisposableList<T> : IDisposable
	where T: IDisposable
{
	private readonly T[] _values;

	public DisposableList(IEnumerable<T> values)
	{
		// The sequence is copied to an array once, so later changes to the source are not seen.
		_values = values.ToArray();
	}

	public T[] Values => _values;

	public void Dispose()
	{
		foreach (var v in _values)
			v.Dispose();
	}
}

public class DisposableDictionary<TKey, TValue> : IDisposable
	where TKey: class
	where TValue : IDisposable
{
	private readonly Dictionary<TKey, TValue> _values;

	public DisposableDictionary(Dictionary<TKey, TValue> values)
	{
		_values = values;
	}

	public Dictionary<TKey, TValue> Values => _values;

	/// <summary>
	/// Only the values are disposed; the dictionary passed in is held by reference.
	/// </summary>
	public void Dispose()
	{
		foreach (var v in _values)
			v.Value.Dispose();
	}
}
