/*
 * Two recover objects count as equal when their path sequences match element by element, in the
 * same order.
 */
using System.Linq;
using Serializer;

namespace ImageDebugger;

public static class CompareBinderRecoverExtensions
{
    public static bool IsEqualPaths(this ICompareBinderRecover r1, ICompareBinderRecover r2)
    {
        return r1.GetPaths().SequenceEqual(r2.GetPaths());
    }
}
