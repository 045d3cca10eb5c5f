/*
 * Shows one processing line as a list entry. The text is bold when the line's return value is the
 * image chosen as the result, and it is refreshed on every code update. A double-click opens the
 * line's edit window, and disposing the returned object ends all three bindings.
 */
using ControlExtensions;
using FileInterface;
using ImageProcess;
using OpenCvSharp.WpfExtensions;
using ReactiveUtility;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Reactive;

namespace RenderImage;

public partial class ImageProcessLineControl : UserControl
{
    public ImageProcessLineControl()
    {
        this.InitializeComponent();
    }

    public IDisposable Bind(
        ImageProcessLineProperty imageProcessLine,
        ImageProcessProperties imageProcessProperties,
        ImageFileProperty selectedFile,
        ImageProcessMethodGroup[] methodGroups)
    {
        return new CompositeDisposable(
            imageProcessProperties.ReturnImage.ValueChangedAsObservable().SubscribeWithCatch(
                v =>
                {
                    // For example, if ReturnImage changes to the id of this line's return value
                    // the text turns bold, and any other id sets it back to normal.
                    this.TextBlockImageProcess.FontWeight =
                    imageProcessLine.ReturnValue.Id.Equals(v) ?
                        FontWeights.Bold : FontWeights.Normal;
                }),
                imageProcessProperties.CodeUpdateAsObservable().SubscribeWithCatch(_ =>
                {
                    this.TextBlockImageProcess.Text = imageProcessLine.CreateDisplayString();
                }
                ),
            this.MouseLeftButtonDownAsObservable().
            Where(a => a.EventArgs.ClickCount == 2).            
            Do(a =>
            {
                // Marking the event handled stops the double-click from bubbling on to parent
                // elements such as the list box.
                a.EventArgs.Handled = true;
            }).
            ToUnit().
            BindFromObservable(
                _ => ImageProcessLineEditWindow.ShowEditWindow(
                    imageProcessLine,
                    imageProcessProperties,
                    this,
                    imageProcessProperties.ToSource(),
                    selectedFile,
                    methodGroups)
            )
            );
    }
}
