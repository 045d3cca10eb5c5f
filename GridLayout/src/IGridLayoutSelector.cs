/*
 * Declares what a grid layout selector provides: a position getter for controls within a given
 * width and height, grouping of controls by name, and header names for rows and columns.
 */
using System.Collections.Generic;
using ControlExtensions;

namespace GridLayout
{
    public interface IGridLayoutSelector
    {
        GridLayoutPositionGetter CreatePositionGetter(double width, double height, ControlWithPath<string>[] controls);

        /// <summary>
        /// 名前の先頭の情報をつけた上で分ける
        /// </summary>
        KeyValuePair<string, T[]>[] DivideControls<T>(T[] controls, System.Func<T, string> getName)
            where T : class;

        string[] GetRowHeaderNames();
        string[] GetColumnHeaderNames();
    }
}
