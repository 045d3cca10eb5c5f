/*
 * Tracks the factory for the comparison currently shown and records comparisons in a history list
 * persisted as history.json in the local setting folder. Replacing the current factory with one
 * that yields a recover, or calling SaveBeforeChange, adds that recover paired with a window
 * setting to the list. The updated list is saved immediately. CreateCurrentRecover builds a fresh
 * recover from the current factory on each call.
 */
using System;
using Serializer;

namespace ImageDebugger;

public class HistoryUpdater : IDisposable
{
    private readonly Func<RecoverWindowSetting?> _getCommonSetting;
    private IBinderRecoverFactory? _currentRecoverFactory;
    private readonly SerializableProperty<RecoverHistoryList> _historyProperty;

    public HistoryUpdater(Func<RecoverWindowSetting?> getCommonSetting)
    {
        _getCommonSetting = getCommonSetting;
        _historyProperty = new SerializableProperty<RecoverHistoryList>(License.LocalFolders.LocalSettingFolder,
            "history.json", RecoverHistoryList.Empty);
    }

    /// <summary>
    /// Records the current comparison with the common window setting. If there is no factory or it
    /// yields no recover, nothing is saved.
    /// </summary>
    public void SaveBeforeChange()
    {
        var current = CreateCurrentRecover();
        if (current is not null)
        {
            var list = _historyProperty.Property.Value.AddNew(new CompareRecoverSetting(current, _getCommonSetting.Invoke()));
            _historyProperty.Save(list);
        }
    }

    public ICompareBinderRecover? CreateCurrentRecover()
    {
        return _currentRecoverFactory?.CreateRecover();
    }

    public void UpdateCurrentFactory(IBinderRecoverFactory? newRecoverFactory, MainWindowRecover newMainWindowRecover)
    {
        var newRecover = newRecoverFactory?.CreateRecover();
        if (newRecover is not null)
        {
            // The new window's own setting is preferred, and the common setting is used only when
            // that setting is null.
            var list = _historyProperty.Property.Value.AddNew(new CompareRecoverSetting(newRecover, newMainWindowRecover.WindowSetting ?? _getCommonSetting.Invoke()));
            _historyProperty.Save(list);
        }

        // The factory is replaced even when it is null, after which SaveBeforeChange and
        // CreateCurrentRecover do nothing.
        _currentRecoverFactory = newRecoverFactory;
    }

    public void RemoveHistory(CompareRecoverSetting removeSetting)
    {
        _historyProperty.Save(_historyProperty.Property.Value.Remove(removeSetting));
    }

    public ReactiveUtility.IReadonlyReactiveProperty<RecoverHistoryList> HistoryProperty => _historyProperty.Property;

    public void Dispose()
    {
        _historyProperty.Dispose();
    }
}
