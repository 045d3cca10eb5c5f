/*
 * Turns a set's data key value sets into a reactive map from data key to summary value, derived
 * from its value sets property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ControlExtensions;
using DataKeyValue;
using ImageInterface;
using ReactiveUtility;

namespace RenderImage;

public static class SummaryValuesGetter
{
    public static IReadonlyReactiveProperty<Dictionary<DataKey, double>> CreateSummaryValuesProperty(
        this DataKeySummarySet dataKeySummarySet, ImageSummaryList imageSummaryList)
    {
        var keyGetter = SummaryKeyGetterFactory.CreateSummaryKeyGetter(imageSummaryList);

        // Entries from all value sets merge into one dictionary, so a key repeated across sets
        // makes ToDictionary throw.
        return dataKeySummarySet.ValueSets.ToReadonlyReactiveProperty(valueSets => valueSets.Values
            .SelectMany(s => GetColorValues(keyGetter, imageSummaryList.Summaries, s))
            .ToDictionary(p => p.Key, p => p.Value));
    }

    private static IEnumerable<KeyValuePair<DataKey, double>> GetColorValues(ISummaryKeyGetter keyGetter, ImageSummary[] summaryList,
        DataKeyColorValueSet valueSet)
    {
        DataKey[] keys = keyGetter.GetSummaryKeys(valueSet);
        // Pairs key i with summary i up to the shorter array, and null becomes 0. Example: keys R,
        // G, B with two summaries give R and G.
        return Enumerable.Range(0, Math.Min(keys.Length, summaryList.Length)).ToDictionary(i => keys[i],
            i => summaryList[i].GetValue(valueSet.SummaryKey) ?? 0d);
    }
}
