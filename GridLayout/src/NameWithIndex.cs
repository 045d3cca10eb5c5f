/*
 * Pairs a name with its zero-based position in a source array, and treats null or empty names as
 * invalid.
 */
using System.Linq;

namespace GridLayout
{
    public class NameWithIndex
    {
        private readonly string _name;
        private readonly int _index;

        public NameWithIndex(string name, int index)
        {
            _name = name;
            _index = index;
        }

        public string Name => this._name;
        public int Index => this._index;
        public bool IsValid => string.IsNullOrEmpty(_name) == false;

        public static NameWithIndex[] CreateNameWithIndexList(string[] strings)
        {
            // Empty names keep their slot, so {"a","","b"} yields indices 0, 1 and 2, with index 1
            // invalid.
            return strings.Select((n, i) => new NameWithIndex(n, i)).ToArray();
        }
    }
}
