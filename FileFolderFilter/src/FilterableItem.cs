/*
 * Adds a reactive filter flag to a list item and ties the check state to it. The wrapped item
 * keeps handling checks and controls, while this class stops an item that fails the filter from
 * being checked.
 */
#pragma warning disable CS8618

using System;
using System.Windows.Controls;
using ControlExtensions;
using ReactiveUtility;

namespace FileFolderFilter;

public class FilterableItem<TItem> : IListableItem<TItem, IDisposable>
{
    private readonly IListableItem<TItem, IDisposable> _listableItem;

    private readonly ReactiveProperty<bool> _isFiltered;

    public FilterableItem(IListableItem<TItem, IDisposable> listableItem, bool isFiltered)
    {
        _listableItem = listableItem;
        _isFiltered = new ReactiveProperty<bool>(isFiltered);
    }

    /// <summary>
    /// Checked is set to the match result as well, so a refilter checks each match and unchecks
    /// each non-match.
    /// </summary>
    public void SetFiltered(bool filtered)
    {
        _isFiltered.SetValue(filtered);
        _listableItem.SetChecked(filtered);
        // チェックボックスのチェックを反映
    }
    
    public bool GetFiltered() => _isFiltered.Value;
    
    public void Dispose()
    {
        _listableItem.Dispose();
        _isFiltered.Dispose();
    }

    /// <summary>
    /// Asking to check an item that fails the filter unchecks it instead.
    /// </summary>
    public void SetChecked(bool value) => _listableItem.SetChecked(value && GetFiltered());

    public bool GetChecked() => _listableItem.GetChecked();

    public IObservable<bool> CheckChangedAsObservable() => _listableItem.CheckChangedAsObservable();

    public TItem Item => _listableItem.Item;

    public (Control, IDisposable) CreateControlAndBind() => _listableItem.CreateControlAndBind();
}
