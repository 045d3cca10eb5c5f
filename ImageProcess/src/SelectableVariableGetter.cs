/*
 * Filters candidate variables down to those whose type name equals the requested argument type and
 * that are not excluded. It then orders them by their position in the given variable order. The
 * original image, when absent from that order, sorts ahead of everything. Other candidates missing
 * from the order sort last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ImageProcess
{
    public static class SelectableVariableGetter
    {
        /// <summary>
        /// 指定された引数型として使用可能なパラメーターを求める。
        /// </summary>
        /// <param name="variableOrder">
        /// 現状の処理フローと選択している処理が戻り値とする画像の順序。
        /// 画像とスカラー値は引数と順序が同じでないと使えない。
        /// 行列として第一操作画像入力、第二操作画像入力は順序を問わない。
        /// </param>
        public static T[] GetSelectableVariables<T>(
            this IEnumerable<T> source,
            T[] exclude,
            string variableType,
            ImageProcessVariableId[] variableOrder,
            Func<T, ImageProcessVariableIdAndTypeName> toIdAndTypeName) where T : class
        {
            // ToDictionary throws if exclude holds the same item twice; lookups use T's equality,
            // which is reference equality unless T overrides it.
            var excludeDictionary = exclude.ToDictionary(v => v, _ => true);
            // Maps each id to its index, e.g. order [A, B] gives A:0, B:1; a repeated id in
            // variableOrder makes ToDictionary throw.
            var currentLineOrder = variableOrder
                .Select((l, i) => new KeyValuePair<ImageProcessVariableId, int>(l, i))
                .ToDictionary(p => p.Key, p => p.Value);

            return source
                .Where(v => toIdAndTypeName(v).TypeName == variableType)
                .Where(p => !excludeDictionary.ContainsKey(p))
                .OrderBy(p => currentLineOrder.TryGetValue(toIdAndTypeName(p).Id, out var index)
                    ? index 
                    : toIdAndTypeName(p).Id.Equals(ImageProcessVariableId.OriginalImage) ? -1 : int.MaxValue)
                .ToArray();
        }
    }
}
