/*
 * Binds a combo box to a reactive allocator property, offering the grid and single allocators as
 * choices. Each choice is shown as its icon beside its name, 24 pixels high. The returned
 * disposable ends the binding.
 */
using System;
using System.Windows;
using ControlExtensions;
using ReactiveUtility;

namespace ImageDebugger
{
    public static class CellControlAllocatorBinder
    {
        public static IDisposable BindCellControlAllocator(this System.Windows.Controls.ComboBox comboBox,
            IReactiveProperty<ICellControlAllocator> cellControlAllocatorProperty)
        {
            // Both allocator classes compare equal by type alone, so any instance of either class
            // equals its entry in this list.
            return comboBox.BindComboBox(cellControlAllocatorProperty, 
                SelectableItemGetterFactory.CreateForFirstDefault(new ICellControlAllocator[]
                {
                    new CellControlGridAllocator(),
                    new CellControlSingleAllocator()
                }),
                (c =>
            {
                var result = new IconAndText
                {
                    Text = c.Name,
                    Height = 24,
                    HorizontalContentAlignment = HorizontalAlignment.Left,
                    VerticalContentAlignment = VerticalAlignment.Center
                };
                result.AddIconControl(c.CreateIconControl());
                return result;
            }));
        }
    }
}
