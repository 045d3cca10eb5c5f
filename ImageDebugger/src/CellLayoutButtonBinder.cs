/*
 * Keeps a button's content in step with the chosen cell allocator. On each value change it builds
 * a new 24-pixel-high icon-and-name view, wraps it in a caret control and sets it as the button's
 * content. The returned subscription ends these updates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ControlExtensions;
using ReactiveUtility;

namespace ImageDebugger;

public static class CellLayoutButtonBinder
{
     public static IDisposable BindCellLayoutButton(
         this ContentControl button,  IReactiveProperty<ICellControlAllocator> cellAllocatorProperty)
     {
         // Stretch lets the caret content fill the button's full width rather than sizing to its
         // text.
         button.HorizontalContentAlignment = HorizontalAlignment.Stretch;
         return cellAllocatorProperty.ValueChangedAsObservable().SubscribeWithCatch(
             allocator =>
             {
                    int height = 24;
                    var content = new IconAndText()
                    {
                        Text = allocator.Name,
                        Height = height,
                        HorizontalContentAlignment = HorizontalAlignment.Left,
                        VerticalContentAlignment = VerticalAlignment.Center
                    };
                    content.AddIconControl(allocator.CreateIconControl());
                    var buttonContent = new CaretContentControl
                    {
                        Height = height
                    };
                    buttonContent.SetContent(content);
                    button.Content = buttonContent;
                }
         );
    }
}
