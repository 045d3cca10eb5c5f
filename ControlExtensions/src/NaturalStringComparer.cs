/*
 * Orders strings with the Windows StrCmpLogicalW call, which reads runs of digits as numbers so
 * "a2" comes before "a10"; null sorts before any string.
 */
using System.Runtime.InteropServices;

namespace ControlExtensions;

public class NaturalStringComparer : IComparer<string?>
{
    [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
    private static extern int StrCmpLogicalW(string x, string y);

    public int Compare(string? x, string? y)
    {
        switch (x, y)
        {
            case (null, null): return 0;
            case (null, _): return -1;
            case (_, null): return 1;
            case var _: return StrCmpLogicalW(x, y);
        }
    }
}
