/*
 * Keeps a live table of variable properties keyed by id. The table is built from a stored variable
 * list and rebuilt whenever that list changes. When no line sources are given, the stored list is
 * replaced by an empty one, so only the built-in original-image entry remains. Each entry owns a
 * reactive name, which is disposed when the entry is removed or replaced, or when the table is
 * disposed. Selection for parameter editing filters entries by type and also uses the return-value
 * ids of the current lines. ToSource writes back only entries that carry plain names.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace ImageProcess
{
    public class ImageProcessVariableListProperty : IDisposable
    {
        private readonly Dictionary<ImageProcessVariableId,ImageProcessVariableProperty> _variables;
        /// <summary>
        /// Invoked on every GetSelectableVariables call, so it reflects the lines as they are at
        /// that moment rather than at construction.
        /// </summary>
        private readonly Func<ImageProcessLineProperty[]> _getCurrentLines;
        public ImageProcessVariableListProperty(ImageProcessVariableListSource source,
            ImageProcessLineSource[] lineSources,
            Func<ImageProcessLineProperty[]> getCurrentLines)
        {
            _getCurrentLines = getCurrentLines;
            var list = GetProcessVariableListSource(source, lineSources);
            // The source already returns a dictionary, so keys are unique and ToDictionary cannot
            // hit a duplicate here.
            _variables = list.GetAvailableVariables()
                .ToDictionary(s => s.Key, s => new ImageProcessVariableProperty(s.Value));
        }

        /// <summary>
        /// Old entries are disposed before the table is cleared. Any property object still held
        /// elsewhere then points to a disposed reactive name.
        /// </summary>
        public void UpdateFromSource(ImageProcessVariableListSource source,
            ImageProcessLineSource[] lineSources)
        {
            var list = GetProcessVariableListSource(source, lineSources);
            foreach (var variable in _variables)
            {
                variable.Value.Dispose();
            }

            _variables.Clear();
            foreach (var item in list.GetAvailableVariables())
            {
                _variables.Add(item.Key, new ImageProcessVariableProperty(item.Value));
            }
        }

        private static ImageProcessVariableListSource GetProcessVariableListSource(ImageProcessVariableListSource source,
            ImageProcessLineSource[] lineSources)
        {
            // For an empty lineSources array the given source is ignored completely and the result
            // holds only the original-image entry.
            return lineSources.Any() == false ? 
                new ImageProcessVariableListSource(ImageProcessVariableListSetting.Empty) : source;
        }
        
        public void Add(ImageProcessVariableProperty property)
        {
            // Dictionary.Add throws ArgumentException if a variable with the same id is already
            // present.
            _variables.Add(property.Id,property);
        }

        public void Remove(ImageProcessVariableProperty property)
        {
            // Lookup is by id, so the stored instance is disposed even if it is a different object
            // than the argument. Unknown ids are ignored.
            if (_variables.TryGetValue(property.Id,out var storedProperty))
            {
                storedProperty.Dispose();
                _variables.Remove(property.Id);
            }
        }

        public ImageProcessVariableProperty GetVariable(ImageProcessVariableId id)
        {
            // Throws KeyNotFoundException for an id that is not in the table.
            return _variables[id];
        }

        public IEnumerable<ImageProcessVariableProperty> GetAllVariables() => _variables.Select(p => p.Value);

        public ImageProcessVariableProperty[] GetSelectableVariables(
            string variableType,
            params ImageProcessVariableProperty[] exclude)
        {
            // Besides the type filter and the excluded properties, the getter receives the ids of
            // values currently returned by lines, and compares entries by id and type name.
            return SelectableVariableGetter.GetSelectableVariables(_variables.Select(p => p.Value), exclude, variableType,
                _getCurrentLines.Invoke().Select(v=>v.ReturnValue.Id).ToArray(), v=>v.IdAndTypeName);
        }

        public ImageProcessVariableListSource ToSource()
        {
            return new ImageProcessVariableListSource(
                new ImageProcessVariableListSetting(
                    _variables.Select(p => p.Value.ToSetting()).Where(m => m != null).Select(m => m).ToArray()));
        }

        public void Dispose()
        {
            foreach (var p in _variables)
            {
                p.Value.Dispose();
            }
        }
    }
}
