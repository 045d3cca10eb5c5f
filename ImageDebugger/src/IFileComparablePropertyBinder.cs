/*
 * Contract that turns each compared property into a bindable control, synchronizes several
 * properties under one view setting through a single disposable, and supplies the layout binder,
 * side bar layout selector and compare header menu.
 */
using System;
using System.Windows;
using ControlExtensions;
using RenderImage;

namespace ImageDebugger;

public interface IFileComparablePropertyBinder<TProperty, TBind> where TBind : IDisposable
{
    BindableControl<UIElement, TBind> GetBindableControl(TProperty property, FileViewProperty fileViewProperty);
    string FileFolderFilterButtonName { get; }
    ICellLayoutBinder<TProperty, TBind> CellLayoutBinder { get; }
    IDisposable BindSynchronize(TProperty[] properties, FileViewProperty fileViewProperty);
    SideBarLayoutSelector SideBarLayoutSelector { get; }
    ControlAndBind<UIElement, IDisposable> CreateCompareHeaderMenu(TProperty[] properties);
}
