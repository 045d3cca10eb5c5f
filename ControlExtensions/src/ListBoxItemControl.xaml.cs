/*
 * Hosts one caller-supplied element in GridContent and exposes the GridInsert and GridInsertLast
 * markers as booleans; a marker reads true only while its Visibility is Visible.
 */
using System;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;

namespace ControlExtensions
{
    public partial class ListBoxItemControl : UserControl
    {
        public ListBoxItemControl()
        {
            InitializeComponent();
        }

        public IDisposable SetControl(UIElement uiElement)
        {
            GridContent.Children.Add(uiElement);

            // Removing the element on dispose frees it, since a WPF element can have only one
            // parent.
            return Disposable.Create(() =>
            {
                GridContent.Children.Remove(uiElement);
            });
        }

        public bool InsertVisible
        {
            get => GridInsert.Visibility == Visibility.Visible;
            set => GridInsert.Visibility = value.ToVisibleOrCollapse();
        }

        public bool InsertLastVisible
        {
            get => GridInsertLast.Visibility == Visibility.Visible;
            set => GridInsertLast.Visibility = value.ToVisibleOrCollapse();
        }
    }
}
