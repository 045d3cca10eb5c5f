/*
 * Fills a ListBox from an array held in a reactive property and lets the user reorder that array
 * by dragging. BindListBox rebuilds the list whenever the array changes, wrapping each element's
 * control in a ListBoxItem whose Tag links it back to its data item, and copies a check change on
 * one item to all selected items. BindDragDropReOrder takes over mouse selection, turns a drag
 * into an insert index shown as a marker, and on release writes the reordered array back into the
 * same property, which BindListBox then redraws. Each binding lasts until its returned IDisposable
 * is disposed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Reactive.Linq;
using System.Windows.Reactive;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Primitives.Reactive;
using System.Reactive.Disposables;
using System.Windows.Input;
using ReactiveUtility;

namespace ControlExtensions
{
    /// <summary>
    /// ListBoxにItemをDataBindingするクラス
    /// </summary>
    public class ListBoxItemBinder<T, TListable, TBind>
        where TListable : IListableItem<T, TBind>
        where TBind : IDisposable
    {
        /// <summary>
        /// The ListBox being driven; BindListBox replaces its Items, and the drag handlers read and
        /// change their selection.
        /// </summary>
        private readonly ListBox _listBox;

        /// <summary>
        /// Receives SetSelectedCheck calls when a check change is spread across the selection.
        /// </summary>
        private readonly ListableItems<T, TListable, TBind> _listableItems;

        /// <summary>
        /// Array shown in the ListBox, one item per element in array order; BindListBox listens to
        /// it and the mouse-up handler of BindDragDropReOrder replaces it with the reordered array.
        /// </summary>
        private readonly ReactiveProperty<ControlAndBind<Control, PropertyAndBind<TListable, TBind>>[]> _property;

        /// <summary>
        /// メインのコンストラクタ
        /// </summary>
        public ListBoxItemBinder(
            ListBox listBox,
            ListableItems<T, TListable, TBind> listableItems,
            ReactiveProperty<ControlAndBind<Control, PropertyAndBind<TListable, TBind>>[]> property)
        {
            // Only stores the references; nothing is subscribed until BindListBox or
            // BindDragDropReOrder is called.
            _listBox = listBox;
            _listableItems = listableItems;
            _property = property;
        }

        /// <summary>
        /// ListBoxにbindingする
        /// </summary>
        public IDisposable BindListBox(
            Action<ListBoxItem, TListable> initializeListBox)
        {
            // One lock shared by all items of this binding, so a check change applied by one
            // item's handler is not handled again by the other items it touches.
            var lockScope = new LockScope();

            return _property
                .ValueChangedAsObservable()
                .BindFromObservable(controls =>
                {
                    // Old items are removed before the new array is drawn; the query below is
                    // enumerated by the CompositeDisposable constructor, which creates and adds
                    // the items in array order, so ListBox positions match array positions.
                    _listBox.Items.Clear();

                    return new CompositeDisposable(
                        from controlAndBind in controls
                        select CreateListBoxItem(
                            controlAndBind,
                            initializeListBox,
                            lockScope));
                });
        }

        /// <summary>
        /// ListBoxItemControlを作る
        /// </summary>
        private CompositeDisposable CreateListBoxItem(
            ControlAndBind<Control, PropertyAndBind<TListable, TBind>> controlAndBind,
            Action<ListBoxItem, TListable> initializeListBox,
            LockScope lockScope)
        {
            // The element's control is placed inside a fresh ListBoxItemControl; the returned
            // disposable removes it again, freeing it to be given another parent.
            var (itemControl, itemControlDisposable) = CreateListBoxItemControl(controlAndBind);

            var checkableItem = controlAndBind.Bind
                .Property;

            // The Tag pairs the visual control with its data item; selection handling, marker
            // display and check copying all read it back from the ListBoxItem.
            var listBoxItem = new ListBoxItem
            {
                Content = itemControl,
                Tag = new ListBoxItemTag(itemControl, checkableItem)
            };

            // The caller's hook runs before the item joins the ListBox, so it can configure the
            // item before it is shown.
            initializeListBox(
                listBoxItem,
                controlAndBind.Bind
                    .Property);

            _listBox.Items.Add(listBoxItem);

            //CheckBox選択状態を選択されている項目に適用する
            var otherCheckDisposable = GetCheckedChangedAsObservable(
                    checkableItem,
                    lockScope)
                .SubscribeWithCatch(_ =>
                {
                    // While this scope is open, check changes raised by SetSelectedCheck are
                    // filtered out in GetCheckedChangedAsObservable.
                    using (lockScope.CreateLockScope())
                    {
                        // The new state is read from the item itself rather than from the emitted
                        // value, then applied to the data item of every selected ListBoxItem,
                        // which includes this one only if it is selected.
                        var checkedStatus = checkableItem.GetChecked();

                        var selectedItems = GetListBoxItemTags()
                            .Select(tag => tag.CheckableItem)
                            .ToArray();

                        _listableItems.SetSelectedCheck(
                            selectedItems,
                            checkedStatus);
                    }
                });

            // Disposing this detaches the control from its host and stops listening to the item's
            // check changes.
            return new CompositeDisposable(itemControlDisposable, otherCheckDisposable);
        }

        /// <summary>
        /// ListBoxにBindできるItemControlを作る
        /// </summary>
        private (ListBoxItemControl item, IDisposable disposable) CreateListBoxItemControl(ControlAndBind<Control, PropertyAndBind<TListable, TBind>> controlAndBind)
        {
            var listBoxItemControl = new ListBoxItemControl();

            var disposable = listBoxItemControl.SetControl(controlAndBind.Control);

            return (listBoxItemControl, disposable);
        }

        /// <summary>
        /// チェックボックスの変更をイベントストリームに変える
        /// </summary>
        private IObservable<bool> GetCheckedChangedAsObservable(TListable checkableItem, LockScope lockScope)
        {
            // Drops notifications raised while any handler of the same binding holds the lock,
            // which stops one check update from triggering another.
            return checkableItem
                .CheckChangedAsObservable()
                .Where(_ => lockScope.Lock == false);
        }

        /// <summary>
        /// 選択されているListBoxの要素のTagのリストを返す
        /// </summary>
        private ListBoxItemTag[] GetListBoxItemTags()
        {
            // Every selected item must carry a ListBoxItemTag from CreateListBoxItem; the array
            // follows SelectedItems order.
            return
                (from item in _listBox.SelectedItems.Cast<ListBoxItem>()
                 select (ListBoxItemTag)item.Tag)
                .ToArray();
        }

        /// <summary>
        /// ListBoxにDragAndDropを付ける
        /// </summary>
        public IDisposable BindDragDropReOrder()
        {
            //開始位置
            Point? dragStartPoint = null;

            // Null means no valid drop position; the mouse-move handler sets it, mouse-up and
            // mouse-leave clear it, and a subscriber below redraws the insert markers on each
            // change.
            var insertIndexProperty = new ReactiveProperty<int?>(default(int?));

            // All handlers below share dragStartPoint and insertIndexProperty; the property is
            // disposed together with the subscriptions.
            return new CompositeDisposable(

                //ListBoxのフォーカス
                _listBox
                .PreviewMouseLeftButtonDownAsObservable()
                .SubscribeWithCatch(e =>
                {
                    // Double clicks are left to the ListBox and the item's content.
                    if (e.EventArgs.ClickCount >= 2)
                        return;

                    var point = e.EventArgs.GetPosition(_listBox);

                    var hitTestResult = VisualTreeHelper.HitTest(_listBox, point);

                    var hitListBoxItem =
                        hitTestResult?.VisualHit.FindAncestor<ListBoxItem>();

                    // Presses on check boxes, buttons, text boxes or a scroll bar return before
                    // Handled is set, so those controls keep their own click behaviour and no drag
                    // starts.
                    if (hitTestResult?.VisualHit.FindAncestor<System.Windows.Controls.CheckBox>() != null ||
                        hitTestResult?.VisualHit.FindAncestor<System.Windows.Controls.Button>() != null ||
                        hitTestResult?.VisualHit.FindAncestor<ToggleButton>() != null ||
                        hitTestResult?.VisualHit.FindAncestor<System.Windows.Controls.TextBox>() != null ||
                        hitTestResult?.VisualHit.FindAncestor<System.Windows.Controls.Primitives.ScrollBar>() != null)
                    {
                        return;
                    }

                    //DragStartを記憶
                    dragStartPoint = point;

                    //SelectをListBoxItemのほうに反映させる
                    if (hitListBoxItem == null)
                    {
                        // A press on empty space clears the whole selection.
                        foreach (ListBoxItem item in _listBox.Items)
                            item.IsSelected = false;
                    }
                    else
                    {
                        // Selection is done by hand because the event is marked handled below,
                        // which stops the ListBox's own selection logic.
                        var keyPressedStatus = IsCtrlOrShiftPressed();

                        if (hitListBoxItem.IsSelected)
                        {
                            // A plain click on an already selected item keeps the selection as it
                            // is, so a multi-item selection can be dragged; Ctrl removes the item
                            // instead.
                            if (keyPressedStatus.IsCtrlPressed)
                                hitListBoxItem.IsSelected = false;
                        }
                        else
                        {
                            // With no modifier only the clicked item stays selected; when Ctrl and
                            // Shift are both held, the Ctrl branch wins.
                            if (keyPressedStatus.IsCtrlPressed == false && keyPressedStatus.IsShiftPressed == false)
                            {
                                foreach (ListBoxItem item in _listBox.Items)
                                    item.IsSelected = false;

                                hitListBoxItem.IsSelected = true;
                            }
                            else if (keyPressedStatus.IsCtrlPressed)
                            {
                                hitListBoxItem.IsSelected = true;
                            }
                            else if (keyPressedStatus.IsShiftPressed)
                            {
                                // Shift selects the whole range between the clicked item and the
                                // last entry of SelectedItems without clearing others, e.g. last
                                // entry at 4 and a click at 1 select items 1 to 4, disabled ones
                                // included.
                                var list = _listBox.Items.Cast<ListBoxItem>().ToList();

                                var lastItem = _listBox.SelectedItems.Cast<ListBoxItem>().LastOrDefault();

                                if (lastItem != null)
                                {
                                    var index1 = list.IndexOf(hitListBoxItem);
                                    var index2 = list.IndexOf(lastItem);

                                    var minIndex = Math.Min(index1, index2);
                                    var maxIndex = Math.Max(index1, index2);

                                    for (var index = minIndex; index <= maxIndex; ++index)
                                        list[index].IsSelected = true;
                                }
                                else
                                {
                                    // With nothing selected yet, Shift acts like a plain click on
                                    // this item.
                                    hitListBoxItem.IsSelected = true;
                                }
                            }
                        }
                    }

                    // Focus is set by hand and the event marked handled so the ListBox does not
                    // redo the selection.
                    _listBox.Focus();

                    e.EventArgs.Handled = true;
                }),

                //DragAndDrop
                _listBox.PreviewMouseMoveAsObservable()
                .SubscribeWithCatch(e =>
                {
                    // Moves count only after a press that passed the checks in the mouse-down
                    // handler.
                    if (dragStartPoint == null)
                        return;

                    //選択されているのがない場合は無視する
                    if (_listBox.GetSelectedItemsIndex().Any() == false)
                        return;

                    var point = e.EventArgs.GetPosition(_listBox);

                    var vector = dragStartPoint.Value - point;

                    // Moving with the button up does not drag; dragStartPoint stays set until
                    // mouse-up or mouse-leave clears it.
                    if (e.EventArgs.LeftButton != MouseButtonState.Pressed)
                        return;

                    // Nothing happens until the pointer leaves a box of the system drag distances
                    // around the start point, which keeps small movements during a click from
                    // becoming drags.
                    if (Math.Abs(vector.X) <= SystemParameters.MinimumHorizontalDragDistance &&
                        Math.Abs(vector.Y) <= SystemParameters.MinimumVerticalDragDistance)
                    {
                        return;
                    }

                    //挿入する箇所を求める
                    var lastEnableItemIndex = GetLastEnableItemIndex(_listBox);

                    // With no enabled items there is no place to drop.
                    if (lastEnableItemIndex == null)
                        return;

                    var insertIndex = GetInsertIndex(
                        _listBox,
                        e.EventArgs,
                        lastEnableItemIndex.Value);

                    // Each qualifying move updates the index, and the marker subscriber redraws
                    // when it changes.
                    insertIndexProperty
                        .SetValue(insertIndex);
                }),

                //マウス押したあげたら順番を変える
                _listBox.PreviewMouseLeftButtonUpAsObservable()
                .SubscribeWithCatch(e =>
                {
                    // A plain click never sets the index, so only a finished drag reorders.
                    var indexInsert = insertIndexProperty.Value;

                    if (indexInsert != null)
                    {
                        var selectedIndexes = _listBox.GetSelectedItemsIndex();

                        // Selected positions are ListBox positions, which equal array positions
                        // because BindListBox adds items in array order; ItemReOrder.ReOrder
                        // returns the new array.
                        var newList = ItemReOrder.ReOrder(
                            _property.Value,
                            selectedIndexes,
                            indexInsert.Value);

                        // Setting the property notifies BindListBox, which rebuilds the ListBox in
                        // the new order.
                        _property.SetValue(newList);
                    }

                    // Clearing the index also hides the markers through the subscriber below.
                    insertIndexProperty.SetValue(null);

                    dragStartPoint = null;
                }),

                //明瞭化
                insertIndexProperty.ValueChangedAsObservable()
                .SubscribeWithCatch(insertIndex =>
                {
                    // All markers are hidden first so at most one is visible afterwards, and none
                    // when the index is null.
                    ResetAllInsertVisible(
                        _listBox);

                    //選択されている末尾
                    var lastEnableItemIndex = GetLastEnableItemIndex(
                        _listBox);

                    if (lastEnableItemIndex == null)
                        return;

                    // An index past the last enabled item has no item of its own, so that item
                    // shows its bottom marker: with five enabled items, the lower half of item 4
                    // gives index 5 and marks item 4 as insert-last, while the lower half of item
                    // 2 gives 3 and marks item 3.
                    if (insertIndex != null && insertIndex.Value > lastEnableItemIndex)
                    {
                        //最後の項目のInsertLastを表示させるだけ
                        var listBoxItemTag = GetListBoxItemTag(
                            _listBox,
                            lastEnableItemIndex.Value);

                        if (listBoxItemTag != null)
                            listBoxItemTag.ItemControl.InsertLastVisible = true;
                    }
                    else if (insertIndex != null)
                    {
                        //基本的に項目のInsertを表示させる
                        var listBoxItemTag = GetListBoxItemTag(
                            _listBox,
                            insertIndex.Value);

                        if (listBoxItemTag != null)
                            listBoxItemTag.ItemControl.InsertVisible = true;
                    }
                }),

                //ListBoxからマウスはずしたらリフレッシュ
                _listBox.MouseLeaveAsObservable()
                .SubscribeWithCatch(e =>
                {
                    // Leaving the ListBox cancels any drag and removes the marker.
                    insertIndexProperty.SetValue(null);

                    dragStartPoint = null;
                }),

                //Insert枠表示IndexのReactiveProperty
                insertIndexProperty);
        }

        /// <summary>
        /// 最後の有効なItemのIndexを取得する
        /// </summary>
        private static int? GetLastEnableItemIndex(ListBox listBox)
        {
            // Positions are counted over all items before filtering, so the result is the last
            // enabled item's index in Items; null when the list is empty or every item is
            // disabled, which halts both dragging and marker drawing.
            var enableItems =
                (from item in listBox.Items.Cast<ListBoxItem>().Select((l, i) => new { l, i })
                 where item.l.IsEnabled
                 select item.i)
                .ToArray();

            if (enableItems.Any() == false)
                return null;

            return enableItems.Max();
        }

        /// <summary>
        /// すべてのItemのInsertContentを非表示にさせる
        /// </summary>
        private static void ResetAllInsertVisible(ListBox listBox)
        {
            // Every item must carry a ListBoxItemTag, as CreateListBoxItem gives it; any other Tag
            // throws here.
            foreach (ListBoxItem item in listBox.Items)
            {
                var itemTag = (ListBoxItemTag)item.Tag;

                itemTag.ItemControl.InsertVisible = false;

                itemTag.ItemControl.InsertLastVisible = false;
            }
        }

        /// <summary>
        /// 挿入するIndexを取得する
        /// </summary>
        private static int? GetInsertIndex(
            ListBox listBox,
            MouseEventArgs e,
            int lastEnableItemIndex)
        {
            var point = e.GetPosition(listBox);

            var hitTestResult = VisualTreeHelper.HitTest(listBox, point);

            var dragOverListBoxItem = hitTestResult?.VisualHit.FindAncestor<ListBoxItem>();

            // Only enabled items take a drop; hovering a disabled item or empty space sends the
            // selection just past the last enabled item.
            if (dragOverListBoxItem != null && dragOverListBoxItem.IsEnabled)
            {
                var index = listBox.ItemContainerGenerator.IndexFromContainer(dragOverListBoxItem);

                //Item内の高さ位置
                var localInItemPoint = e.GetPosition(dragOverListBoxItem);

                //Itemの上に挿入をする場合はtrue
                var insertTop = localInItemPoint.Y < dragOverListBoxItem.ActualHeight / 2;

                // The upper half of an item inserts before it and the lower half after it, so for
                // item 2 the result is 2 or 3.
                return index + (insertTop ? 0 : 1);
            }
            else
            {
                //最後のIndex(Enable Listの一番後ろ)より1つ足した所にDropする
                return lastEnableItemIndex + 1;
            }
        }

        /// <summary>
        /// CtrlかShiftが押されているかどうかを返す
        /// </summary>
        private static KeyPressedStatus IsCtrlOrShiftPressed()
        {
            // Keyboard.Modifiers gives the combined modifier state, and each mask tests one flag
            // regardless of other modifiers such as Alt.
            var modifiers = Keyboard.Modifiers;

            var isCtrlPressed = ModifierKeys.Control == (modifiers & ModifierKeys.Control);
            var isShiftPressed = ModifierKeys.Shift == (modifiers & ModifierKeys.Shift);

            return new KeyPressedStatus(
                isCtrlPressed,
                isShiftPressed);
        }

        /// <summary>
        /// DragAndDropのHighlightに使う
        /// </summary>
        private static ListBoxItemTag? GetListBoxItemTag(ListBox listBox, int index)
        {
            // Returns null when no ListBoxItem is found for the index, and the caller then shows
            // no marker.
            var listBoxItem = listBox.ItemContainerGenerator.ContainerFromIndex(index) as ListBoxItem;

            if (listBoxItem == null)
                return null;

            return listBoxItem.Tag as ListBoxItemTag;
        }

        /// <summary>
        /// Ctrl and Shift state read when the mouse button went down.
        /// </summary>
        private class KeyPressedStatus
        {
            /// <summary>
            /// メインのコンストラクタ
            /// </summary>
            public KeyPressedStatus(bool isCtrlPressed, bool isShiftPressed)
            {
                _isCtrlPressed = isCtrlPressed;
                _isShiftPressed = isShiftPressed;
            }

            private readonly bool _isCtrlPressed;

            /// <summary>
            /// Ctrlキーが押されているかどうか
            /// </summary>
            public bool IsCtrlPressed => _isCtrlPressed;

            private readonly bool _isShiftPressed;

            /// <summary>
            /// Shiftキーが押されているかどうか
            /// </summary>
            public bool IsShiftPressed => _isShiftPressed;
        }

        /// <summary>
        /// Stored in each ListBoxItem's Tag to get from the item back to its hosting control for
        /// markers and to its data item for check copying.
        /// </summary>
        private class ListBoxItemTag
        {
            /// <summary>
            /// メインのコンストラクタ
            /// </summary>
            public ListBoxItemTag(ListBoxItemControl itemControl, TListable checkableItem)
            {
                _itemControl = itemControl;
                _checkableItem = checkableItem;
            }

            private readonly ListBoxItemControl _itemControl;

            /// <summary>
            /// ItemControl
            /// </summary>
            public ListBoxItemControl ItemControl => _itemControl;

            private readonly TListable _checkableItem;

            /// <summary>
            /// チェックできるアイテム
            /// </summary>
            public TListable CheckableItem => _checkableItem;
        }
    }
}
