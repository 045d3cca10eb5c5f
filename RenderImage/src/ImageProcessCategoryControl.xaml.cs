/*
 * Builds one category panel of image-process buttons. The header shows the category name, and each
 * distinct method-group display name gets one button whose click sends that group's first method
 * to the supplied observer. Bind adds the buttons to the StackPanel and returns their click
 * subscriptions as a CompositeDisposable. Disposing it does not remove the buttons from the panel.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Controls.Reactive;
using ControlExtensions;
using ImageProcess;

namespace RenderImage
{
    /// <summary>
    /// ImageProcessCategoryControl.xaml の相互作用ロジック
    /// </summary>
    public partial class ImageProcessCategoryControl : UserControl
    {
        public ImageProcessCategoryControl() {
            InitializeComponent();
        }

        /// <summary>
        /// Methods sharing a display name collapse into one button. For example, three methods
        /// where two share a name yield two buttons, and the earlier of the pair is the method sent
        /// on click. An empty Methods list leaves only the header.
        /// </summary>
        public IDisposable Bind( ImageProcessMethodGroup methodGroup, IObserver<ImageProcessMethod> addMethodObserver ) {
            HeaderText.Text = methodGroup.CategoryDisplayName;
            return new CompositeDisposable(
                // ボタンは同じ名前になる場合があるのでグループ化して代表の処理メソッドのみ採取する
                methodGroup.Methods
                    .GroupBy( m => m.DisplayNames.MethodGroupDisplayName )
                    .ToArray()
                    .Select( group => BindButton( addMethodObserver, group.ToArray()[0] ) )
            );
        }

        private IDisposable BindButton( IObserver<ImageProcessMethod> addMethodObserver, ImageProcessMethod method ) {
            var button = CreateButton( method.DisplayNames.MethodGroupDisplayName );
            StackPanel.Children.Add( button );
            return button.ClickAsObservable().SubscribeWithCatch( _ => addMethodObserver.OnNext( method ) );
        }

        private Button CreateButton( object content ) {
            // FindResource throws if the ButtonStyleNeutral style cannot be found from this
            // control.
            var button = new Button { Style = (Style)FindResource( "ButtonStyleNeutral" ) };
            button.Content = content;
            button.Height = 30;
            button.Margin = new Thickness( 3 );
            button.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            button.Padding = new Thickness( 8, 0, 0, 0 );
            return button;
        }
    }
}
