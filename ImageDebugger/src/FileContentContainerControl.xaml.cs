/*
 * Code-behind for a container that holds content elements in a grid under a header text, with a
 * one-pixel border that can be turned off.
 */
using ControlExtensions;
using ReactiveUtility;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ImageDebugger
{
    public partial class FileContentContainerControl : UserControl
    {
        public FileContentContainerControl()
        {
            InitializeComponent();
        }

        public void AddContentControl(UIElement control)
        {
            GridContainer.Children.Add(control);
        }

        public void RemoveContentControl(UIElement control)
        {
            GridContainer.Children.Remove(control);
        }

        /// <summary>
        /// Treats the first child as current; adding more children does not change this value.
        /// </summary>
        public UIElement? CurrentControl => GridContainer.Children.Count == 0 ? null : GridContainer.Children[0];

        public void SetHeader(string header)
        {
            TextBlockHeader.Text = header;
        }

        public void SetBorderVisible(bool borderVisible)
        {
            BorderContain.BorderThickness = borderVisible ? new Thickness(1) : new Thickness(0);
        }

        /// <summary>
        /// Shows or collapses the header whenever the bound value changes; disposing the returned
        /// subscription stops this.
        /// </summary>
        public IDisposable Bind(IReadonlyReactiveProperty<bool> headerVisible)
        {
            return headerVisible.ValueChangedAsObservable().SubscribeWithCatch(v =>
            {
                TextBlockHeader.Visibility = v.ToVisibleOrCollapse();
            });
        }
    }
}
