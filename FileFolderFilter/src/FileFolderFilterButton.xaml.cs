#pragma warning disable CS8603
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using ControlExtensions;
using ReactiveUtility;

namespace FileFolderFilter
{
    public partial class FileFolderFilterButton
    {
        public FileFolderFilterButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wires the toggle button, the popup and the filter panel together; disposing the result
        /// undoes every binding, including the derived hasFilterText property.
        /// </summary>
        public IDisposable Bind<TItem>(TItem[] allItems, IReactiveProperty<CheckWith<TItem>[]> filteredItems,
            Func<TItem, string> getName,
            ReactiveProperty<string> filterTextProperty, bool checkable) where TItem : class
        {
            // The toggle shows checked while a filter text is set; null or empty text leaves it
            // unchecked. A click opens the popup either way.
            var hasFilterTextProperty = filterTextProperty.ToReadonlyReactiveProperty(s => !string.IsNullOrEmpty(s));

            return new CompositeDisposable(
                ButtonFilter.BindToggleButtonAndPopUp(PopupFilter, hasFilterTextProperty),

                PopupFilter.BindPopUpOpenClose(
                        new PopUpKeyBindControls(FileFolderFilterControl, FileFolderFilterControl.ButtonOk,
                            FileFolderFilterControl.ButtonCancel, FileFolderFilterControl.TextBoxFilter),
                        popUpClosedRequestSubject =>
                            FileFolderFilterControl.Bind(allItems, filteredItems, getName, popUpClosedRequestSubject,
                                filterTextProperty, checkable)),
                // ButtonFilter と　FilterByItem を表示するPopup　の開閉状態を同期

                hasFilterTextProperty
            );
        }


        public double TextFontSize
        {
            get => ButtonFilter.FontSize;
            set => ButtonFilter.FontSize = value;
        }

        /// <summary>
        /// Content is cast straight to string, so reading this after Content was set to a
        /// non-string object throws.
        /// </summary>
        public string? ButtonText
        {
            get => (string) ButtonFilter.Content;
            set => ButtonFilter.Content = value;
        }
    }
}
