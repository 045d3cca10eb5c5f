/*
 * Builds suggested name lists by splitting every name on the separator that most names contain
 * exactly once, then grouping the parts by position. Each position becomes one candidate of
 * distinct parts in natural order. When there are at least two positions, the separator stays on
 * each part: the first part ends with it and later parts begin with it. For example, ["a_1","b_2"]
 * gives ["a_","b_"] and ["_1","_2"].
 */
using ControlExtensions;
using System.Collections.Generic;
using System.Linq;

namespace GridLayout;

public static class ColumnOrRowNamesCandidatesFactory
{
    public static ColumnOrRowNamesCandidate[] EnumerateCandidates(string[] originalNames)
    {
        var separator = GetSeparator(originalNames);

        var candidateNameLines = originalNames
            .SelectMany(name => name.Split(separator, System.StringSplitOptions.None).Select((s, i) => new KeyValuePair<int, string>(i, s)))
            .GroupBy(p => p.Key)
            .ToArray();

        var hasSeparator = candidateNameLines.Length >= 2;

        return candidateNameLines
            .Select(g => new ColumnOrRowNamesCandidate(g
                .Select(p => p.Value)
                .Distinct()
                .OrderBy(s => s, new NaturalStringComparer())
                .Select(s => hasSeparator ? g.Key == 0 ? s + separator : separator + s : s)
                .ToArray()))
            .ToArray();
    }

    /// <summary>
    /// On a tie, MaxBy keeps the earliest separator in the list, so "_" wins when no name splits
    /// into exactly two parts.
    /// </summary>
    private static string GetSeparator(string[] originalNames)
    {
        return new[] { "_", ", ", ",", "; ", ";", "-", " " }
            .Select(separator => new KeyValuePair<string, int>(separator, originalNames.Count(s => s.Split(separator, System.StringSplitOptions.None).Length == 2)))
            .MaxBy(p => p.Value)
            .Key;
    }
}
