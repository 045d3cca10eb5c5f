/*
 * Builds the filter panel shown in the popup and links it to the caller's state. Each item is
 * wrapped in a FilterableItem with a text-match flag, and one control is made per item. The
 * display order lives in a reactive array that OrderByCheck rewrites: matching rows first, then
 * ranked by a name-order dictionary that the sort buttons replace. Typing or sorting runs
 * RefreshControlOrder. OK copies the matching rows back to the caller and asks the popup to close,
 * while Cancel only asks it to close.
 */
#pragma warning disable CS8602
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using ControlExtensions;
using ReactiveUtility;
using TextFilter;
using static ControlExtensions.ObservableViewExtensions;
using static System.Reactive.Linq.Observable;

namespace FileFolderFilter
{
    public partial class FilterControl
    {
        public FilterControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns one disposable for every subscription and reactive property made here. Rows
        /// start in filteredItems order. Items absent from it get the key
        /// filteredItems.Value.Length, and because OrderBy is stable they trail in the factory's
        /// order. For example, filteredItems [c, a] over items [a, b, c] gives c, a, b.
        /// filteredItems.Value must not hold the same item twice, or ToDictionary throws.
        /// </summary>
        public IDisposable Bind<TItem>(TItem[] allItems, IReactiveProperty<CheckWith<TItem>[]> filteredItems,
            Func<TItem, string> getName, IObserver<Unit> popUpClosedRequestSubject,
            IReactiveProperty<string> filterTextProperty, bool checkable) where TItem : class
        {
            ListBoxCheckableItems.AllowDrop = checkable;

            TextBlockReOrderMessage.Visibility = checkable.ToVisibleOrCollapse();
            // チェック可能な場合はドラッグで並び替えを案内するテキストを表示
    
            IListableItemsFactory<TItem, IDisposable> factory =
                checkable ? new CheckableItemFactory<TItem>() : new TextItemFactory<TItem>();
            // チェック可能なら CheckableItem のコントロールを作成,そうでないなら TextItem

            var itemsOrderDictionary = filteredItems.Value
                .Select((t, i) => new KeyValuePair<TItem, int>(t.Item, i))
                .ToDictionary(p => p.Key, p => p.Value);
            // 外部から渡された filteredItems の順番を記録

            var defaultTextFilter = new TextFilterExecutor(filterTextProperty.Value);
            // 外部から渡された filterTextProperty で初期フィルタ

            var listableItems = new ListableItems<TItem, FilterableItem<TItem>, IDisposable>(
                factory.CreateItems(allItems, filteredItems.Value, getName).Items
                    .Select(t => new FilterableItem<TItem>(t, defaultTextFilter.GetBool(getName(t.Item))))
                    .OrderBy(t => itemsOrderDictionary.TryGetValue(t.Item, out var i) ? i : filteredItems.Value.Length)
                    .ToArray());

            var controlAndBinds =
                ControlAndBindFactory.CreateControlAndBind(listableItems);

            // Holds the rows in display order. The list box binder is given this property,
            // OrderByCheck replaces its array, and Ok reads it, so OK reports items in the order
            // shown.
            var controlAndBindReactiveProperty =
                new ReactiveProperty<ControlAndBind<Control, PropertyAndBind<FilterableItem<TItem>, IDisposable>>[]>(
                    controlAndBinds.ControlAndBinds);

            // Maps each item to its rank by name, ascending at start. The sort buttons replace
            // this map, and OrderByCheck uses it as the tiebreak.
            var controlDefaultOrderProperty =
                new ReactiveProperty<Dictionary<TItem, int>>(CreateControlOrderDictionary(allItems, getName, true));

            // Plain rows are sorted at once into matches-first name order. Checkable rows keep the
            // caller's order only until the first text change or sort click, because
            // RefreshControlOrder calls OrderByCheck unconditionally and replaces any dragged
            // order.
            if (!checkable)
                OrderByCheck(controlAndBindReactiveProperty, controlDefaultOrderProperty);

            ListBoxItemBinder<TItem, FilterableItem<TItem>, IDisposable> listBoxItemBinder =
                new(ListBoxCheckableItems, listableItems, controlAndBindReactiveProperty);
            // ListBoxCheckableItems と listableItems の相互反映を登録

            void RefreshControlOrder()
            {
                var filterText = TextBoxFilter.Text;

                TextBlockFilterPlaceholder.Visibility = string.IsNullOrEmpty(filterText).ToVisibleOrCollapse();
                // placeholder の表示・非表示切り替え

                var textFilter = new TextFilterExecutor(filterText);

                // SetFiltered also sets the checked state to the match result, so each refilter
                // checks every match and unchecks every non-match, dropping earlier manual checks.
                foreach (var item in listableItems.Items)
                    // フィルターされたアイテムはチェック状態を消す
                    item.SetFiltered(textFilter.GetBool(getName(item.Item)));

                OrderByCheck(controlAndBindReactiveProperty, controlDefaultOrderProperty);
                // フィルタの有無でコントロールの表示順も変更
            }

            // 並び替えボタンの動作を登録
            void Sort(bool asc)
                => controlDefaultOrderProperty.SetValue(CreateControlOrderDictionary(allItems, getName, asc));
            

            // Keeps only rows passing the current filter, in display order, with their checked
            // state. The items are written first, then the filter text, then the close request is
            // sent.
            void Ok()
            {
                filteredItems.SetValue(controlAndBindReactiveProperty.Value
                    .Where(i => i.Bind.Property.GetFiltered())
                    .Select(i => new CheckWith<TItem>(i.Bind.Property.Item, i.Bind.Property.GetChecked()))
                    .ToArray());


                filterTextProperty.SetValue(TextBoxFilter.Text);

                popUpClosedRequestSubject.OnNext(Unit.Default);
            }

            // Writes nothing to filteredItems or filterTextProperty.
            void Cancel() => popUpClosedRequestSubject.OnNext(Unit.Default);

            // Rows failing the filter stay listed but disabled. The order property's stream drops
            // its first emitted value before it can trigger a refresh.
            return new CompositeDisposable(
                listBoxItemBinder.BindListBox((listBoxItem, item) => listBoxItem.IsEnabled = item.GetFiltered()),

                checkable ? listBoxItemBinder.BindDragDropReOrder() : Disposable.Empty,
                // チェック可能な場合はドラッグで並び替えを可能に,そうでないならドラッグ動作を行わない
                
                // 何かが入力された場合は RefreshControlOrder を実行
                Merge<Unit>(
                        TextBoxFilter.TextChangedAsObservable().ToUnit(),
                        controlDefaultOrderProperty.ValueChangedAsObservable().Skip(1)
                            .ToUnit()).SubscribeWithCatch(_ => RefreshControlOrder()),

                // 並び替えボタンクリックの動作
                Merge(
                        ButtonSortAsc.ClickAsObservable().Select(_ => true),
                        ButtonSortDesc.ClickAsObservable().Select(_ => false)
                    )
                    .SubscribeWithCatch(Sort),

                BindFilterText(filterTextProperty),
                ButtonCancel.ClickAsObservable().SubscribeWithCatch(_ => Cancel()),

                ButtonOk.ClickAsObservable().SubscribeWithCatch(_ => Ok()),

                BindCheckAndUnCheckAll(listableItems, checkable),
                controlAndBindReactiveProperty,
                controlAndBinds,
                controlDefaultOrderProperty);
        }

        /// <summary>
        /// Rows passing the filter (key 0) come before failing rows (key 1), and each group is
        /// ranked by controlDefaultOrder. For example, ranks a0 b1 c2 with b failing give a, c, b.
        /// </summary>
        private static void OrderByCheck<TItem>(
            ReactiveProperty<ControlAndBind<Control, PropertyAndBind<FilterableItem<TItem>, IDisposable>>[]>
                controlAndBindsProperty, ReactiveProperty<Dictionary<TItem, int>> controlDefaultOrder)
            where TItem : class =>
            controlAndBindsProperty
                .SetValue(controlAndBindsProperty.Value
                    .OrderBy(i =>
                        !i.Bind.Property.GetFiltered() ? 1 : 0) // フィルタで除外されたものは下に表示, stable な OrderBy なので表示の順番はデフォルトの順番通りに並び替えられる
                    .ThenBy(i => controlDefaultOrder.Value[i.Bind.Property.Item])
                    .ToArray());

        /// <summary>
        /// Ranks allItems by getName through NaturalStringComparer. For example, items named b and
        /// a give a→0, b→1 when ascending and b→0, a→1 when descending. A repeated item in allItems
        /// makes ToDictionary throw.
        /// </summary>
        private static Dictionary<TItem, int> CreateControlOrderDictionary<TItem>(
            TItem[] allItems, Func<TItem, string> getName, bool asc)
            where TItem : class => (asc
                    ? allItems.OrderBy(getName, new NaturalStringComparer())
                    : allItems.OrderByDescending(getName, new NaturalStringComparer()))
                .Select((c, i) => new KeyValuePair<TItem, int>(c, i))
                .ToDictionary(p => p.Key, p => p.Value);

        /// <summary>
        /// Both buttons appear only for checkable lists. A click passes the same value, true or
        /// false, for every item to SetCheckedAll.
        /// </summary>
        private IDisposable BindCheckAndUnCheckAll<TItem>(
            ListableItems<TItem, FilterableItem<TItem>, IDisposable> items, bool checkable)
        {
            ButtonCheckAll.Visibility = checkable.ToVisibleOrCollapse();
            ButtonUnCheckAll.Visibility = checkable.ToVisibleOrCollapse();

            return Merge(
                    ButtonCheckAll.ClickAsObservable().Select(_ => true),
                    ButtonUnCheckAll.ClickAsObservable().Select(_ => false))
                .SubscribeWithCatch(isCheck => items.SetCheckedAll(_ => isCheck));
        }

        /// <summary>
        /// Copies outside changes of filterTextProperty into the text box, which then fires
        /// TextChanged and refreshes the list. Values arriving while the lock is held are dropped,
        /// so a change set off by that write cannot loop back in.
        /// </summary>
        private IDisposable BindFilterText(IReadonlyReactiveProperty<string> filterTextProperty)
        {
            var filterTextLockScope = new LockScope();

            return filterTextProperty.ValueChangedAsObservable()
                .Where(_ => !filterTextLockScope.Lock)
                .SubscribeWithCatch(filterText =>
                {
                    using (filterTextLockScope.CreateLockScope()) TextBoxFilter.Text = filterText;
                }
                );
        }
    }
}
