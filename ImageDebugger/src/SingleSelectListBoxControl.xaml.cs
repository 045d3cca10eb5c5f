/*
 * Binds a list box two ways to a reactive selected item and a reactive item array, showing each
 * item by the name getName returns. A shared lock scope marks updates made by code, so the list
 * box's own change events write back only selections made by the user.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using ControlExtensions;
using ReactiveUtility;

namespace ImageDebugger;

public partial class SingleSelectListBoxControl
{
    public SingleSelectListBoxControl()
    {
        InitializeComponent();
        this.SetAutomationId();
    }

    public IDisposable Bind<T>(IReactiveProperty<T> selectedItemProperty,
        IReadonlyReactiveProperty<T[]> itemsProperty, Func<T, string> getName) where T : class
    {
        // Held while code rewrites the list box, including Items.Clear, so the SelectionChanged
        // filter below skips those events instead of echoing them into selectedItemProperty.
        var lockScope = new LockScope();
        return new CompositeDisposable(
            // 「アイテム部分」通知を受けて反映（内容が変わることへの対応）
            itemsProperty.ValueChangedAsObservable()
                .Scan<T[], (T[]? before, T[]? after)>((null, null),
                    (acc, value) =>
                        (acc.after, value)
                )
                .SubscribeWithCatch(t =>
                {
                    using var _ = lockScope.CreateLockScope();

                    var index = ListBoxItems.SelectedIndex;
                    // Scan pairs each new array with the previous one, starting from (null, null);
                    // on the first notification before is null, so no reselection happens.
                    var items = t.before;
                    var afterItems = t.after;
                    // The old selection is read from the previous array because the list box still
                    // shows it; a negative or out-of-range index gives no selection.
                    var selectedItem = items != null && index >= 0 && index < items.Length ? items[index] : null;
                    var selectedName = selectedItem != null ? getName(selectedItem) : null;

                    // 中身を一旦全部消してから追加し直し
                    ListBoxItems.Items.Clear();
                    if (afterItems != null)
                    {
                        // 内容を一新する
                        foreach (var item in afterItems)
                        {
                            ListBoxItems.Items.Add(
                                new TextItemControl
                                {
                                    Text = getName(item)
                                });
                        }

                        // 前の名前に該当するインデックスがあればそっちに変更する
                        if (selectedName != null)
                        {
                            // IndexOf gives -1 when no new item has the old name and GetItem
                            // clamps that to 0, so old name B in new list [A, C] selects A; an
                            // empty array sets null.
                            var afterIndex = afterItems.Select(getName).ToList().IndexOf(selectedName);
                            selectedItemProperty.SetValue(itemsProperty.Value.Length > 0 ? GetItem(itemsProperty.Value, afterIndex) : null);
                        }
                    }
                }),
            // 「選択項目」通知を受けて反映
            selectedItemProperty.ValueChangedAsObservable().SubscribeWithCatch(item =>
            {
                using var _ = lockScope.CreateLockScope();

                // A null item, or one not in the array where IndexOf returns -1, ends up at index
                // 0.
                var index = item != null ? itemsProperty.Value.ToList().IndexOf(item) : 0;
                ListBoxItems.SelectedIndex = Math.Max(0, index);
            }),
            // ユーザーの選択「のみ」通知を受けて反映
            ListBoxItems.SelectionChangedAsObservable()
                .Where(_ => !lockScope.Lock)
                .SubscribeWithCatch(_ => selectedItemProperty.SetValue(GetItem(itemsProperty.Value, ListBoxItems.SelectedIndex))));
    }

    /// <summary>
    /// Negative indexes clamp to 0; the array must be non-empty and the index below its length, or
    /// indexing throws.
    /// </summary>
    static T GetItem<T>(T[] list, int targetIndex) where T : class => list[Math.Max(0, targetIndex)];
}
