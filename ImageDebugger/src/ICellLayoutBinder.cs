/*
 * Contract exposing a cell grid's layout, its layout setting and header visibility as reactive
 * properties, and building display name candidates from bound items.
 */
using System;
using ReactiveUtility;

namespace ImageDebugger;

public interface ICellLayoutBinder<TProperty, TBind> where TBind : IDisposable
{
    GridLayoutProperty GridLayoutProperty { get; }

    IReactiveProperty<GridLayout.GridLayoutSetting> LayoutSettingProperty { get; }
    string[] CreateDisplayNameCandidates(ControlExtensions.PropertyAndBind<TProperty, TBind>[] displayItems);
    IReactiveProperty<bool> HeaderVisible { get; }

    string HeaderVisibleText { get; }
}
