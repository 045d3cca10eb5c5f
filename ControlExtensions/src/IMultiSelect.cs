using System.Collections.Generic;

namespace ControlExtensions;

public interface IMultiSelect<TItem>
where TItem : class
{
    Dictionary<TItem, bool> SettingsWithCheck { get; }
}
