/*
 * Disposes a lazy value only if it exists, without forcing its creation.
 */
namespace ControlExtensions;

public static class LazyExtensions
{
	public static void DisposeIfCreated<T>(this Lazy<T> lazy)
		where T: IDisposable
	{
		if (lazy.IsValueCreated)
			lazy.Value.Dispose();
	}
}
