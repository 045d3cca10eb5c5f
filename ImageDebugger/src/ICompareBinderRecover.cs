/*
 * Rebuilds a saved main window binder and lists its paths with their type name.
 */
using System.Collections.Generic;

namespace ImageDebugger;

public interface ICompareBinderRecover
{
    IMainWindowControlBinder RecoverBinder();
    IEnumerable<string> GetPaths();
    PathTypeName PathTypeName { get; }
}
