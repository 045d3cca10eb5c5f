/*
 * Immutable, serializable list of recent compare recover settings, newest first; adding or
 * removing returns a new list and leaves this one unchanged.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace ImageDebugger;

[DataContract(Name = "RecoverHistoryList", Namespace = "")]
public class RecoverHistoryList
{
    [DataMember(Name = "RecoverSettings", IsRequired = true)]
    readonly CompareRecoverSetting[] _recoverSettings;

    public RecoverHistoryList(CompareRecoverSetting[] recoverSettings)
    {
        _recoverSettings = recoverSettings;
    }

    public CompareRecoverSetting[] RecoverSettings => _recoverSettings;

    const int MaxHistoryNumber = 20;

    public RecoverHistoryList AddNew(CompareRecoverSetting newSetting)
    {
        // The new setting goes first and any entry with equal paths is dropped; from 20 entries
        // A..T plus a new one matching C's paths, the result is new, A, B, D..T, then capped at
        // 20.
        return new RecoverHistoryList(new[] { newSetting }.Concat(
            _recoverSettings.Where(r => !r.Recover.IsEqualPaths(newSetting.Recover)))
            .Take(MaxHistoryNumber).ToArray());
    }


    /// <summary>
    /// Keeps every entry for which Equals with removeSetting is false.
    /// </summary>
    public RecoverHistoryList Remove(CompareRecoverSetting removeSetting) =>
        new(_recoverSettings.Where(r => !r.Equals(removeSetting)).ToArray());

    public static RecoverHistoryList Empty => new([]);
}
