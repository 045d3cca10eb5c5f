/*
 * Lays out the method-selection window as columns of 200-pixel width. Each column holds the method
 * groups whose Order falls in the same block of ten, stacked by Order. Each group gets a category
 * control bound to the observer, and Bind returns one disposable covering every binding.
 */
using ImageProcess;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;

namespace RenderImage;

/// <summary>
/// ImageProcessSelectWindow.xaml の相互作用ロジック
/// </summary>
public partial class ImageProcessSelectWindow : Window
{
    public ImageProcessSelectWindow()
    {
        InitializeComponent();
    }

    public IDisposable Bind(ImageProcessMethodGroup[] methodGroups, IObserver<ImageProcessMethod> addMethodObserver)
    {
        // Integer division buckets the groups: Order 5 and 7 share key 0, and Order 12 gets key 1.
        // The column index is the bucket's position in ascending key order, so an unused block of
        // ten leaves no empty column. The CompositeDisposable constructor enumerates this lazy
        // query, which is what actually creates the columns and controls at Bind time.
        return new CompositeDisposable(methodGroups.GroupBy(g => g.Order / 10).OrderBy(g => g.Key)
            .SelectMany((group, index) =>
            {
                GridImageProcess.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(200) });

                var stackPanel = new StackPanel()
                {
                    Orientation = Orientation.Vertical,
                    Margin = new Thickness(0, 0, 8, 0),
                };
                Grid.SetColumn(stackPanel, index);

                GridImageProcess.Children.Add(stackPanel);

                // Within a column, category controls are added top to bottom in ascending Order.
                return group.OrderBy(g => g.Order).Select(methodGroup =>
                {
                    var imageProcessCategoryControl = new ImageProcessCategoryControl
                    {
                        Margin = new Thickness(0, 8, 0, 0)
                    };
                    stackPanel.Children.Add(imageProcessCategoryControl);
                    return imageProcessCategoryControl.Bind(methodGroup, addMethodObserver);
                });
            }));
    }
}
