/*
 * Shows or hides a grid header row by setting its height, based on a reactive boolean.
 */
using ControlExtensions;
using ReactiveUtility;
using System;
using System.Windows;
using System.Windows.Controls;

namespace RenderImage;

public static class GridHeaderRowVisibleBinder {
    public static IDisposable BindHeaderVisible(this RowDefinition rowDefinition, IReadonlyReactiveProperty<bool> headerVisible) {
        // The height captured at bind time is the one restored when the header becomes visible
        // again. A height change made after binding is overwritten.
        var defaultHeight = rowDefinition.Height;
        return headerVisible.ValueChangedAsObservable().SubscribeWithCatch(visible => {
            rowDefinition.Height = visible ? defaultHeight : new GridLength(0);
        });
    }

}
