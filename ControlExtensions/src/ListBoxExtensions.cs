/*
 * Lists the positions of enabled, selected ListBox items in ascending order; every entry of Items
 * must be a ListBoxItem or Cast throws.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ControlExtensions
{
    public static class ListBoxExtensions
    {
        /// <summary>
        /// 選択されているアイテムのindexを取得
        /// </summary>
        public static int[] GetSelectedItemsIndex(this ListBox listBox)
        {
            // Positions are numbered before filtering, so [disabled selected, enabled selected]
            // yields [1].
            return
                (from item in listBox.Items.Cast<ListBoxItem>().Select((l, i) => new{l, i})
                 where item.l.IsEnabled
                 where item.l.IsSelected
                 orderby item.i
                 select item.i)
                .ToArray();
        }
    }
}
