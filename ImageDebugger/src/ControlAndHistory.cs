/*
 * Keeps the main window's current view in a reactive property and records history whenever the
 * view is replaced. Every public change goes through SaveAndSetNew, which saves before setting the
 * new value, so the history captures the view being left.
 */
using ReactiveUtility;
using System.Windows;

namespace ImageDebugger;

public class ControlAndHistory : IDisposable
{
	private readonly ReactiveProperty<MainWindowRecover> _controlProperty = new ReactiveProperty<MainWindowRecover>(new MainWindowRecover(new EmptyControlBinder(), null));

	private readonly HistoryUpdater _historyUpdater;
	public ControlAndHistory(Window owner)
	{
		// The lambda captures the window, so the window setting is read when history is saved, not
		// at construction.
		_historyUpdater = new HistoryUpdater(() => RecoverWindowSetting.FromWindow(owner));
	}

	public IReadonlyReactiveProperty<MainWindowRecover> ControlProperty => _controlProperty;
	public HistoryUpdater HistoryUpdater => _historyUpdater;

	public void OpenHistory(MainWindowRecover mainWindowRecover)
	{
		SaveAndSetNew(mainWindowRecover);
	}

	public void OpenNew(IMainWindowControlBinder controlBinder)
	{
		SaveAndSetNew(new MainWindowRecover(controlBinder, null));
	}

	public void Clear()
	{
		SaveAndSetNew(new MainWindowRecover(new EmptyControlBinder(), null));
	}

	private void SaveAndSetNew(MainWindowRecover mainWindowRecover)
	{
		_historyUpdater.SaveBeforeChange();
		_controlProperty.SetValue(mainWindowRecover);
	}

	public void Dispose()
	{
		_controlProperty.Dispose();
		_historyUpdater.Dispose();
	}
}
