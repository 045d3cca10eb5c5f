/*
 * Binds the image information panel to the current ROI selector: the summary list, the histogram,
 * the footer and thumbnail visibility menus and two dialog buttons. Bind keeps re-creating the
 * per-selector bindings through BindSummaryAndHistogram as the selector property supplies
 * selectors. It also binds the ROI selection control itself. Each subscription and derived
 * property ends up in a CompositeDisposable, so disposing the value returned by Bind releases all
 * of them.
 */
using ImageInterface;
using FileInterface;
using ReactiveUtility;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ControlExtensions;
using System.Windows.Controls.Reactive;
using System.Windows.Controls.Primitives.Reactive;

namespace RenderImage
{
    public partial class ImageInformationControl : UserControl
    {
        public ImageInformationControl() {
            InitializeComponent();
        }

        public IDisposable Bind(
            ImageSummaryBindParameter imageSummaryBindParameter,
            HistogramRangeDrawParameters histogramRangeDrawParameters,
            ImageType imageType,
            ImageSummaryFooterProperties footerSummaryProperty,
            ImageFileViewProperties imageFileViewProperties,
            RoiSelectProperty roiSelectProperty ) {

            return new CompositeDisposable(
                // 画像ごとのプロパティを生成するために、バインドを繋ぎ変え続ける
                OriginalDifferenceParameterSelectorFactory.BindFromRoiSelector( roiSelectProperty.RoiSelectorProperty, roiSelector => {
                    return BindSummaryAndHistogram(
                        roiSelector,
                        imageSummaryBindParameter,
                        histogramRangeDrawParameters,
                        imageType,
                        footerSummaryProperty,
                        imageFileViewProperties.SideBarProperty );
                } ),
                ImageRoiSelectControl.Bind( roiSelectProperty )
            );
        }

        /// <summary>
        /// Builds every binding that depends on one ROI selector. The derived summaryList and
        /// footerTextsProperty are added to the returned composite as well, so disposing it frees
        /// this selector's state along with its subscriptions.
        /// </summary>
        private IDisposable BindSummaryAndHistogram(
            IImageRoiSelector roiSelector,
            ImageSummaryBindParameter imageSummaryBindParameter,
            HistogramRangeDrawParameters histogramRangeDrawParameters,
            ImageType imageType,
            ImageSummaryFooterProperties footerSummaryProperty,
            ImageSideBarProperty sideBarProperty ) {

            var footerProperty = sideBarProperty.ImageFooterProperty;
            var imageThumbnailProperty = sideBarProperty.ImageThumbnailProperty;

            // 表示用の画像情報値を生成
            var summaryList = roiSelector.CreateSummaryListProperty( imageSummaryBindParameter.SummariesProperty );

            // Takes this ROI's footer entry and maps its text properties to an array of show-text
            // properties. Each time that array changes, the footer menu is rebuilt with the
            // image-type toggle first and then one item per footer text.
            var footerTextsProperty = roiSelector.GetRoiValue<ImageSummaryFooterProperty>( footerSummaryProperty ).TextProperties
                .ToReadonlyReactiveProperty( t => t.Select( p => p.ShowTextProperty ).ToArray() );

            return new CompositeDisposable(
                // メニューに反映
                CreateShowPropertyMenu( TextBlockMenuImageThumbnail, [imageThumbnailProperty.ShowHistogramProperty, imageThumbnailProperty.ShowStatusListProperty] ),
                footerTextsProperty.ValueChangedAsObservable().BindFromObservable( textProperties => CreateShowPropertyMenu( TextBlockMenuImageFooter, [ footerProperty.ShowImageTypeProperty.ShowTextProperty, ..textProperties ] ) ),

                // 情報データ部のコンテキストメニュー
                GridEntire.BindContextMenuVisibility( ImageStatusListControl, ContextMenuSeparatorCopy, ContextMenuCopyImageListValue ),
                ContextMenuUnCheckAll.ClickAsObservable().SubscribeWithCatch( _ => footerProperty.UnCheckAllShow() ),

                // コントロール部まとめて結線
                ImageInformationBinder.BindHistogram( roiSelector, imageSummaryBindParameter.HistogramProperty, histogramRangeDrawParameters, HistogramDrawControl ),
                ImageStatusListControl.Bind( summaryList, imageType, ContextMenuCopyImageListValue ),

                // ボタンイベント
                // ヒストグラム値表示ボタン
                ButtonHistogramShowValue.ClickAsObservable().SubscribeWithCatch( _ => {
                    // The dialog is owned by this control's window and opens centered over it.
                    var buttonWindow = new HistogramDetailWindow() { Owner = Window.GetWindow( this ), WindowStartupLocation = WindowStartupLocation.CenterOwner };
                    // The dialog gets its own Clone of the histogram property and a read-only
                    // property derived from it. ShowDialog blocks until the window closes, so the
                    // using declarations dispose the clone, the derived property and the binding
                    // only after the dialog is gone.
                    using var histogramProperty = imageSummaryBindParameter.HistogramProperty.Clone();
                    using var histogramPropertyReadonly = roiSelector.CreateHistogramProperty( histogramProperty );
                    using var binding = buttonWindow.Bind( histogramRangeDrawParameters, histogramProperty, histogramPropertyReadonly );
                    buttonWindow.ShowDialog();
                } ),
                // 画像情報キー編集ボタン
                ButtonEditImageSummaryKeys.ClickAsObservable().SubscribeWithCatch( _ => {
                    // Same modal pattern as the histogram dialog: the binding to the summary keys
                    // property lives only while the dialog is open.
                    var keyWindow = new ImageSummaryEditWindow { Owner = Window.GetWindow( this ), WindowStartupLocation = WindowStartupLocation.CenterOwner };
                    using var binding = keyWindow.Bind( sideBarProperty.ImageSummaryKeysProperty );
                    keyWindow.ShowDialog();
                } ),

                // プロパティ値の破棄
                summaryList,
                footerTextsProperty
            );
        }

        /// <summary>
        /// Inserts one checkable item per show-text property into ContextMenuImageList, directly
        /// after the given header item; each item is labeled with the property's Name and toggles
        /// its ShowProperty. The position is IndexOf plus one: a header at index 2 puts the first
        /// item at 3, and a header missing from the menu (-1) makes insertion start at 0.
        /// </summary>
        private IDisposable CreateShowPropertyMenu( TextBlock menuItemTop, System.Collections.Generic.IEnumerable<ImageShowTextProperty> imageShowTextProperties ) {
            return ShowTextMenuFactory.CreateMenuAndBind(
                ContextMenuImageList,
                [.. imageShowTextProperties.Select( p => new CheckableMenuItemFactory( p.Name, p.ShowProperty ) )],
                ContextMenuImageList.Items.IndexOf( menuItemTop ) + 1,
                m => m.Padding = new Thickness( 5, 0, 0, 0 ) );
        }
    }

}
