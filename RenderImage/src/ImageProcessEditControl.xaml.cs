/*
 * Binds a WPF editor for the processing lines of one selected image file. Bind joins three
 * bindings into one disposable: a synchronize checkbox, the line list, and a text box that shows
 * error messages. BindImageProcessMethods builds an editable line model from the processor's
 * current source. It rebuilds the list items whenever the lines change, and on each code update it
 * regenerates the source, sends it on as a new processor and refreshes the return-image choices.
 * BindAdd opens a method picker next to the add button; a choice appends a line and opens its edit
 * window.
 */
using ControlExtensions;
using FileInterface;
using ImageInterface;
using ImageProcess;
using OpenCvSharp;
using OpenCvSharp.WpfExtensions;
using ReactiveUtility;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Input;
using System.Windows.Reactive;
using Point = System.Windows.Point;

namespace RenderImage;

public partial class ImageProcessEditControl : UserControl
{
    public ImageProcessEditControl()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// The caller owns the returned disposable, and disposing it ends every subscription made here,
    /// including those of the line model.
    /// </summary>
    public IDisposable Bind(
        ImageFileViewProperties imageFileViewProperties,
        ImageFileProperty selectedFile)
    {
        return new CompositeDisposable(
            this.CheckBoxSynchronize.ToCheckable().BindCheckable(
                imageFileViewProperties.DisplaySettingProperty.SynchronizeImageProcessProperty),
            this.BindImageProcessMethods(selectedFile),            
            selectedFile.ImageCoreProperties.ValueChangedAsObservable().SubscribeWithCatch(c =>
            {
                // Each new core-properties value replaces the output text with its error message,
                // so an empty message clears the box.
                this.TextBoxOutput.Text = c.ErrorMessage;
            }));
    }

    private IDisposable BindImageProcessMethods(
        ImageFileProperty selectedFile)
    {
        var imageProcessProperty = selectedFile.ImageProcessProperty;
        var source = selectedFile.Source;
        var imageProcessMethods = imageProcessProperty.ImageProcessMethods;
        // The line model starts from the ProcessSource of the processor's current value together
        // with the file's source. It is placed last in the composite below, so it is disposed
        // along with its own subscribers.
        var imageProcessProperties = new ImageProcessProperties(
            imageProcessProperty.Processor.Value.ProcessSource, source);

        return new CompositeDisposable(
            this.BindAdd(imageProcessMethods, imageProcessProperties, selectedFile),
            this.PreviewKeyDownAsObservable().Where(a => new Key[] { Key.Delete, Key.Back }.Contains(a.EventArgs.Key)).
            SubscribeWithCatch(_ =>
            {
                // Delete and Backspace both send the indices of the currently selected rows to the
                // line model.
                var selectedIndex = this.ListBoxImageProcessList.GetSelectedItemsIndex().ToArray();
                imageProcessProperties.AddAndRemoveLine(selectedIndex);
            }),
            imageProcessProperties.ImageProcessLines.ValueChangedAsObservable().BindFromObservable(
                lines =>
                {
                    // Each new line list produces one item per line, and the composite returned
                    // below holds every binding made for that set of lines.
                    var itemsControls = new ListableItems<
                        ImageProcessLineProperty,
                        ImageProcessLineItem,
                        IDisposable>(
                            [.. lines.Select(
                                v => new ImageProcessLineItem(
                                    v,
                                    imageProcessProperties,
                                    selectedFile,
                                    imageProcessMethods))]);
                    var controlAndBind =
                        ControlAndBindFactory.CreateControlAndBind(itemsControls);
                    // Publishes the new control and binding pairs; the binder built next reads
                    // them from the same property.
                    imageProcessProperties.ControlAndBindsProperty.SetValue(controlAndBind.ControlAndBinds);

                    var binder = new ListBoxItemBinder<
                        ImageProcessLineProperty,
                        ImageProcessLineItem,
                        IDisposable>(this.ListBoxImageProcessList,
                            itemsControls,
                            imageProcessProperties.ControlAndBindsProperty);

                    // The list box binding gets an empty per-item callback, and drag-and-drop
                    // reordering is bound alongside it.
                    return new CompositeDisposable(
                        binder.BindListBox((i, v) => { }),
                        binder.BindDragDropReOrder(),                        
                        imageProcessProperties.ControlAndBindsProperty.ValueChangedAsObservable().
                        SubscribeWithCatch(_ =>
                        {
                            // EndUpdate runs every time the control and binding pairs are
                            // replaced.
                            imageProcessProperties.EndUpdate();
                        }),
                        controlAndBind,
                        itemsControls);
                }),
            imageProcessProperties.CodeUpdateAsObservable().SubscribeWithCatch(_ =>
            {
                // Synchronize:OFFの場合に再度CompileTest実行
                var processSource = imageProcessProperties.ToSource();
                // Wraps the regenerated source in a new ImageProcessor and hands it to
                // SynchronizeProcess as a change request.
                imageProcessProperty.SynchronizeProcess.ChangeRequest(new ImageProcessor(processSource));
            }),
            imageProcessProperties.CodeUpdateAsObservable().BindFromObservable(_ =>
            {
                // Only variables selectable as MatWrapper can become the return image. The combo
                // box falls back to the first id and shows each variable's DisplayName.
                var items = imageProcessProperties.Variables.GetSelectableVariables(
                    nameof(MatWrapper)).Select(v => v.Id).ToArray();

                return this.ComboBoxReturnImage.BindComboBox(
                    imageProcessProperties.ReturnImage,
                    SelectableItemGetterFactory.CreateForFirstDefault(items),
                    s => imageProcessProperties.Variables.GetVariable(s).ValueString.Value.DisplayName);
            }),
            imageProcessProperties);
    }

    /// <summary>
    /// 新しい処理行追加
    /// </summary>
    private IDisposable BindAdd(
        ImageProcessMethodGroup[] imageProcessMethods,
        ImageProcessProperties imageProcessProperties,
        ImageFileProperty selectedFile)
    {
        return this.ButtonAdd.ClickAsObservable().BindFromObservable(
            _ =>
            {
                // Takes the button's top-right corner in screen coordinates, so the picker opens
                // just to the right of the button with its top edges aligned.
                var point = this.ButtonAdd.PointToScreen(new Point(this.ButtonAdd.ActualWidth, 0));
                var window = new ImageProcessSelectWindow()
                {
                    Width = 250,
                    WindowStartupLocation = WindowStartupLocation.Manual,
                    Left = point.X,
                    Top = point.Y
                };

                // The selection, deactivation and disposal paths all check this flag. It keeps
                // Close from running twice and from being called once the window's Closed event
                // has fired.
                var isClosed = false;
                var subject = new System.Reactive.Subjects.Subject<ImageProcessMethod>();
                var disposable = new CompositeDisposable(
                    window.Bind(imageProcessMethods, subject),
                    window.ClosedAsObservable().SubscribeWithCatch(_ =>
                    {
                        // Closeイベント中にClose()呼び出しでエラーになる対処
                        isClosed = true;
                    }),
                    subject.BindFromObservable(
                        m =>
                        {
                            // ImageProcessMethodの選択はCodeGeneratingが走ることがあるので、
                            // MouseCursorSetterでカーソルを砂時計にして待つ。
                            using var mouseCursorSetter = new MouseCursorSetter();
                            // The source is taken before the new line is added, so the edit window
                            // gets the code as it was without that line.
                            var source = imageProcessProperties.ToSource();
                            imageProcessProperties.AddNewLine(m);
                            if (!isClosed)
                            {
                                isClosed = true;
                                window.Close();
                            }                            
                            // newItemの描画前だとLastIndexがixになるので先に描画させる
                            this.ListBoxImageProcessList.UpdateLayout();
                            // newItemは描画しないとnullになる
                            var items = this.ListBoxImageProcessList.Items;
                            // After UpdateLayout the last entry is the container of the line just
                            // added, and the edit window is given it as its anchor.
                            var newItem = (ListBoxItem)items[items.Count - 1];
                            
                            // The edit window's disposable becomes the binding for this selection.
                            return ImageProcessLineEditWindow.ShowEditWindow(
                                imageProcessProperties.ImageProcessLines.Value.Last(),
                                imageProcessProperties,
                                newItem,
                                source,
                                selectedFile,
                                imageProcessMethods);
                        }),
                    window.DeactivatedAsObservable().SubscribeWithCatch(_ =>
                    {
                        // If the picker loses focus without a choice, it closes and no line is
                        // added.
                        if (!isClosed)
                        {
                            isClosed = true;
                            window.Close();
                        }
                    }),
                    // 例外でdeactivateイベントが正しく動作しない場合のために、
                    // 例外発生元のIDisposable.Dispose()時にウィンドウを閉じるようにしておく
                    Disposable.Create(() =>
                    {
                        if (!isClosed)
                        {
                            isClosed = true;
                            window.Close();
                        }
                    }),
                    subject
                    );

                // Show is non-modal and returns at once, so the disposable is handed back while
                // the picker is still open.
                window.Show();

                return disposable;
            });
    }
}
