/*
 * Holds a dictionary of read-only reactive properties and, when disposed, disposes every property
 * stored as a value; the keys are not disposed.
 */
using System;
using System.Collections.Generic;

namespace ReactiveUtility
{
    public class DictionaryReadonlyProperty<TKey, TValue> : IDisposable where TKey : class
    {
        private readonly Dictionary<TKey, IReadonlyReactiveProperty<TValue>> _dictionary;

        public DictionaryReadonlyProperty(Dictionary<TKey, IReadonlyReactiveProperty<TValue>> dictionary)
        {
            // Keeps the caller's dictionary itself, so later changes to it show through Dictionary
            // and are covered by Dispose.
            _dictionary = dictionary;
        }

        public Dictionary<TKey, IReadonlyReactiveProperty<TValue>> Dictionary => _dictionary;

        public void Dispose()
        {
            foreach (var kv in _dictionary)
            {
                kv.Value.Dispose();
            }
        }
    }
}
