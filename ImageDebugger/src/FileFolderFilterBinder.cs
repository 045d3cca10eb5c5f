/*
 * Ties a file/folder filter button to every bindable control in the list. The filter text is
 * matched against each control's property path in its display form. The binding comes back wrapped
 * in a CompositeDisposable, so the caller ends the filtering by disposing one handle.
 */
using ControlExtensions;
using FileFolderFilter;
using ReactiveUtility;
using System;
using System.Reactive.Disposables;

namespace ImageDebugger
{
    public static class FileFolderFilterBinder
    {
        public static IDisposable BindFilter<TProperty, TBind>(
            FileFolderFilterButton fileFolderFilterButton, BindableControlWithProperty<System.Windows.UIElement, TBind, TProperty>[] allControlAndBinds,
            IReactiveProperty<CheckWith<BindableControlWithProperty<System.Windows.UIElement, TBind, TProperty>>[]> filteredItems, ReactiveProperty<string> filterTextProperty)
            where TProperty : class, IFileComparableProperty where TBind : IDisposable
        {
            return new CompositeDisposable(fileFolderFilterButton.Bind(allControlAndBinds, filteredItems, c => c.Property.Path.GetDisplayString(), filterTextProperty, true));
        }
    }
}
