/*
 * Edits a list of column or row names held in a reactive string array property. Bind wires the
 * count box and step buttons, the enable box, the reverse button, the candidate drop-down, one
 * text box per name and the header box, and returns one disposable that detaches them all. Changes
 * go back through SetValue with a whole array, and each change notification rebuilds the rows of
 * NameEditControl. The exception is a commit from a row's own text, which runs under a lock so the
 * rows are left in place. A shared focus target tells the rebuilt rows which one should take
 * focus, and where the caret goes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Input;
using System.Windows.Reactive;
using ControlExtensions;
using ReactiveUtility;


namespace GridLayout;

public partial class ColumnOrRowEditControl : UserControl
{
    /// <summary>
    /// These setters write straight into the labels and store nothing, so the values can't be read
    /// back.
    /// </summary>
    public string Title { set => CheckBoxEnable.Content = value; }
    public string CountName { set => TextBlockCountName.Text = value; }
    public string ShowHeaderName { set => CheckBoxShowHeader.Content = value; }

    public ColumnOrRowEditControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// getCurrentNameCount gives the count used when the enable box is checked while the list is
    /// empty. Disposing the result also disposes the subscriptions of the current rows.
    /// </summary>
    public IDisposable Bind(IReactiveProperty<string[]> namesProperty, IReactiveProperty<bool> showHeader, Func<int> getCurrentNameCount, ColumnOrRowNamesCandidate[] candidates)
    {
        // Step buttons and typed counts on Enter or focus loss keep the count within 1 to 100,
        // e.g. 100 plus one stays 100.
        return new CompositeDisposable(
            Observable.Merge(
                    Observable
                        .Merge(
                            ButtonIncrement
                                .ClickAsObservable()
                                .Select(_ => 1),
                            ButtonDecrement
                                .ClickAsObservable()
                                .Select(_ => -1))
                        .Select(change => (int?)Math.Max(1, Math.Min(100, namesProperty.Value.Length + change))),
                    Observable
                        .Merge(
                            TextBoxValue
                                .KeyDownAsObservable()
                                .Where(c => c.EventArgs.Key == Key.Enter)
                                .ToUnit(),
                            TextBoxValue
                                .LostFocusAsObservable()
                                .ToUnit())
                        .Select(_ => int.TryParse(TextBoxValue.Text, CultureInfo.CurrentCulture, out var v) ? Math.Max(1, Math.Min(100, v)) : (int?)null))
                .SubscribeWithCatch(mayBeNewCount =>
                {
                    // A null here means the typed text didn't parse, so the name list stays as it
                    // is.
                    if (mayBeNewCount is not { } newCount)
                    {
                        return;
                    }

                    var currentNames = namesProperty.Value;
                    // Shrinking keeps the first names and growing pads with empty strings, e.g.
                    // ["a","b"] with a count of 4 becomes ["a","b","",""].
                    var newNames = currentNames.Length >= newCount
                        ? currentNames.Take(newCount).ToArray()
                        : currentNames.Concat(Enumerable.Range(0, newCount - currentNames.Length).Select(_ => string.Empty)).ToArray();
                    namesProperty.SetValue(newNames);
                }),
            CheckBoxEnable
                .CheckedAsObservable()
                .SubscribeWithCatch(c =>
                {
                    // Names are filled only when the list is empty, so checking the box from the
                    // rebuild handler (a non-empty list) doesn't overwrite existing names.
                    if (!namesProperty.Value.Any())
                    {
                        var newNames = Enumerable.Range(0, getCurrentNameCount()).Select(_ => string.Empty).ToArray();
                        namesProperty.SetValue(newNames);
                    }
                }),
            CheckBoxEnable
                .UncheckedAsObservable()
                .SubscribeWithCatch(_ =>
                {
                    namesProperty.SetValue([]);
                }),
            ButtonReverseOrder
                .ClickAsObservable()
                .SubscribeWithCatch(_ =>
                {
                    namesProperty.SetValue(namesProperty.Value.Reverse().ToArray());
                }),
            BindAutoSelectMenu(namesProperty, candidates),
            BindTextBoxList(namesProperty),
            CheckBoxShowHeader
                .ToCheckable()
                .BindCheckable(showHeader)
        );
    }

    private IDisposable BindAutoSelectMenu(IReactiveProperty<string[]> namesProperty, ColumnOrRowNamesCandidate[] candidates)
    {
        // Item 0 is the auto-fill prompt and item i is candidates[i - 1], each shown as its names
        // joined with ", ".
        ComboBoxAutoSelect.Items.Clear();
        ComboBoxAutoSelect.Items.Add(ImageDebuggerResource.Properties.Resources.Text_AutoFill);
        foreach (var candidate in candidates)
        {
            ComboBoxAutoSelect.Items.Add(string.Join(", ", candidate.Names));
        }
        ComboBoxAutoSelect.SelectedIndex = 0;
        // The lock filters out the SelectionChanged raised when the handler itself resets the
        // selection to the prompt.
        var sync = new LockScope();
        return new CompositeDisposable(
            ComboBoxAutoSelect
                .SelectionChangedAsObservable()
                .Where(_ => !sync.Lock)
                .SubscribeWithCatch(_ =>
                {
                    // The index is read before the reset to 0 would lose it, e.g. picking the
                    // second candidate gives SelectedIndex 2 and candidates[1].
                    var candidateIndex = ComboBoxAutoSelect.SelectedIndex - 1;
                    using (sync.CreateLockScope())
                    {
                        ComboBoxAutoSelect.SelectedIndex = 0;
                    }
                    // The candidate's own array is passed to the property as it is.
                    namesProperty.SetValue(candidates[candidateIndex].Names);
                })
        );
    }

    private IDisposable BindTextBoxList(IReactiveProperty<string[]> namesProperty)
    {
        // textChangeBind holds the subscriptions of the current rows, nameListLock marks commits
        // that must not trigger a rebuild, and focusTarget survives across rebuilds.
        var textChangeBind = Disposable.Empty;
        var nameListLock = new LockScope();
        TextBoxFocusTarget? focusTarget = null;

        return new CompositeDisposable(
            namesProperty
                .ValueChangedAsObservable()
                .Where(_ => !nameListLock.Lock)
                .SubscribeWithCatch(names =>
                {
                    // Keeps the enable box, the editor's visibility and the count text in step
                    // with the new list.
                    CheckBoxEnable.IsChecked = names.Any();
                    GridNamesEdit.Visibility = names.Any().ToVisibleOrCollapse();
                    TextBoxValue.Text = names.Length.ToCulturedString();
                    // The old rows' subscriptions are disposed before the rows are removed, so old
                    // controls stop writing into the property.
                    textChangeBind.Dispose();
                    GridNamesList.RowDefinitions.Clear();
                    GridNamesList.Children.Clear();
                    for (var i = 0; i < names.Length; i++)
                    {
                        // Each name gets one fixed 26-unit row.
                        GridNamesList.RowDefinitions.Add(new RowDefinition { Height = new GridLength(26) });
                    }
                    textChangeBind = new CompositeDisposable(names.Select((name, index) =>
                    {
                        var control = new NameEditControl
                        {
                            Text = name
                        };
                        Grid.SetRow(control, index);
                        GridNamesList.Children.Add(control);
                        return new CompositeDisposable(
                            control.LoadedAsObservable()
                                .Where(_ => focusTarget != null && focusTarget.Index == index)
                                .SubscribeWithCatch(_ =>
                                {
                                    control.FocusText(focusTarget?.CaretIndex);
                                }),
                            Observable.Merge(
                                    control.TextLostFocusAsObservable(),
                                    control.TextKeyEnterAsObservable())
                                .SubscribeWithCatch(_ =>
                                {
                                    // Under the lock the commit updates the property without a
                                    // rebuild, so the row being edited stays in place.
                                    using (nameListLock.CreateLockScope())
                                    {
                                        // The array is copied before the slot changes, so the
                                        // property receives a new array rather than its current
                                        // one altered.
                                        var newNames = namesProperty.Value.ToArray();
                                        newNames[index] = control.Text;
                                        namesProperty.SetValue(newNames);

                                    }
                                }),
                            control.TextKeyEnterAsObservable()
                                .SubscribeWithCatch(_ =>
                                {
                                    // Enter moves focus to the next row. On the last row it
                                    // appends an empty name and targets it, e.g. with 3 names the
                                    // target is index 3 in a new array of 4.
                                    var focusIndex = index + 1;
                                    if (GridNamesList.Children.Count > focusIndex)
                                    {
                                        ((NameEditControl)GridNamesList.Children[focusIndex]).FocusText();
                                    }
                                    else
                                    {
                                        focusTarget = new TextBoxFocusTarget(namesProperty.Value.Length, null);
                                        namesProperty.SetValue(namesProperty.Value.Concat([""]).ToArray());
                                    }
                                }),
                            control.TextKeyBackSpaceAtFrontObservable()
                                .Where(_ => index > 0)
                                .SubscribeWithCatch(text =>
                                {
                                    // Backspace at the start of a row after the first merges that
                                    // row into the previous one. The caret goes where the previous
                                    // text ended, e.g. ["ab","cd"] becomes ["abcd"] with the caret
                                    // at 2 in row 0.
                                    var currentNames = namesProperty.Value;
                                    focusTarget = new TextBoxFocusTarget(index - 1, currentNames[index - 1].Length);
                                    // Removing the current row leaves the previous row at index -
                                    // 1, so the carried text is appended there.
                                    var newArray = currentNames.Where((_, i) => i != index).ToArray();
                                    newArray[index - 1] += text;
                                    namesProperty.SetValue(newArray);
                                }),
                            control.HookPasteText(s =>
                            {
                                // Only a multi-line paste into an empty row is taken over;
                                // returning false lets the text box paste normally.
                                if (!s.Contains(Environment.NewLine))
                                {
                                    return false;
                                }
                                if (!string.IsNullOrEmpty(control.Text))
                                {
                                    return false;
                                }

                                // The pasted lines replace this row and every row after it, e.g.
                                // five names with "x" and "y" pasted into row 1 give [name0, "x",
                                // "y"].
                                var newNamesToAdd = s.Split(Environment.NewLine, StringSplitOptions.None);
                                var newNames = namesProperty.Value.Take(index).Concat(newNamesToAdd).ToArray();
                                namesProperty.SetValue(newNames);
                                // Returning true marks the paste as handled, so the text box
                                // doesn't insert the text as well.
                                return true;
                            })
                        );
                    }));
                }),
            Disposable.Create(() =>
            {
                // Releases the row subscriptions that exist when the whole binding is disposed.
                textChangeBind.Dispose();
            })
        );
    }

    /// <summary>
    /// CaretIndex null means the row gets focus without a set caret position.
    /// </summary>
    private class TextBoxFocusTarget(int index, int? caretIndex)
    {
        public int Index { get; } = index;
        public int? CaretIndex { get; } = caretIndex;
    }
}
