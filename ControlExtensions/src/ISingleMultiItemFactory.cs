using System.Collections.Generic;
namespace ControlExtensions;

public interface ISingleMultiItemFactory<TItem, TSetting,TSingle,TMulti>
    where TItem : class
    where TSingle: ISingleSelect<TItem>,TSetting
    where TMulti:IMultiSelect<TItem>,TSetting
{
    IItemControl GetItemControl(TItem item);
    double? MultiSelectComboBoxHeight { get; }
    TItem[] GetAllCandidates();
    TItem? GetSingleItem(TSetting setting);
    Dictionary<TItem, bool> GetMultiItemDictionary(TSetting setting);
    TMulti CreateMulti(Dictionary<TItem, bool> dictionary);
    TSingle CreateSingle(TItem item);
}
