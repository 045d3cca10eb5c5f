/*
 * Owns a reactive property holding the current path, which may start as null, and disposes it
 * along with itself.
 */
using ReactiveUtility;

namespace ImageDebugger;

public class CurrentPathProperty<TPath> : IDisposable
	where TPath : class
{
	private readonly ReactiveProperty<TPath> _currentPath;
	public CurrentPathProperty(TPath? initialPath)
	{
		_currentPath = new ReactiveProperty<TPath>(initialPath);
	}

	public IReactiveProperty<TPath?> CurrentPath => _currentPath;

	public void Dispose()
	{
		_currentPath.Dispose();
	}
}
