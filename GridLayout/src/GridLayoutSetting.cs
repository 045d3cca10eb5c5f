/*
 * Holds grid layout settings (column names, row names and two optional header flags) that
 * round-trip through data contract serialization, and turns them into a grid layout selector.
 * ToSelector picks the selector by which name lists are non-empty: both give a column-and-row
 * grid, one gives a single-axis grid with a switcher for that axis, and neither falls back to an
 * aspect-based selector. The two public selector methods differ only in that fallback aspect.
 * Equality and hashing use the arrays' contents and the flags as read, not as stored.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace GridLayout
{
    [DataContract(Name = "GridLayoutSetting", Namespace = "")]
    public class GridLayoutSetting
    {
        [DataMember(Name = nameof(ColumnNames), IsRequired = true)]
        private readonly string[] _columnNames;

        [DataMember(Name = nameof(RowNames), IsRequired = true)]
        private readonly string[] _rowNames;

        /// <summary>
        /// Optional in serialized data; when absent the field stays null, and the flag properties
        /// read null as true.
        /// </summary>
        [DataMember(Name = nameof(ShowColumnNames), IsRequired = false)]
        private readonly bool? _showColumnNames;

        [DataMember(Name = nameof(ShowRowNames), IsRequired = false)]
        private readonly bool? _showRowNames;

        public GridLayoutSetting(string[] columnNames, string[] rowNames, bool showColumnNames, bool showRowNames)
        {
            _columnNames = columnNames;
            _rowNames = rowNames;
            _showColumnNames = showColumnNames;
            _showRowNames = showRowNames;
        }

        public string[] ColumnNames => _columnNames;

        public string[] RowNames => _rowNames;

        public bool ShowColumnNames => _showColumnNames ?? true;

        public bool ShowRowNames => _showRowNames ?? true;

        public IGridLayoutSelector GetGridLayoutSelectorFolder()
        {
            return ToSelector(new TargetAspects.TargetAspectW1H1());
        }

        public IGridLayoutSelector GetGridLayoutSelectorImage()
        {
            return ToSelector(new TargetAspects.TargetAspectW4H3());
        }

        private IGridLayoutSelector ToSelector(ITargetAspect defaultAspect)
        {
            // Branches on which lists are non-empty; e.g. rows {"A","B"} with no columns takes the
            // second branch, passing the row names with a row switcher.
            if (_rowNames.Any() && _columnNames.Any())
            {
                return new GridLayoutSelectorColumnAndRow(_columnNames, _rowNames);
            }
            if (_rowNames.Any() && _columnNames.Any() == false)
            {
                return new GridLayoutSelectorColumnOrRow(_rowNames, new ColumnRowSwitcherRow());
            }
            if (_rowNames.Any() == false && _columnNames.Any())
            {
                return new GridLayoutSelectorColumnOrRow(_columnNames, new ColumnRowSwitcherColumn());
            }
            return new GridLayoutSelectorAspect(defaultAspect);
        }

        /// <summary>
        /// Compares the flags as shown, so a missing flag and an explicit true are equal.
        /// </summary>
        protected bool Equals(GridLayoutSetting other)
        {
            return _columnNames.SequenceEqual(other._columnNames) &&
                   _rowNames.SequenceEqual(other._rowNames) &&
                   ShowColumnNames == other.ShowColumnNames &&
                   ShowRowNames == other.ShowRowNames;
        }

        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so an instance of a derived type never equals a
            // base-type instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((GridLayoutSetting)obj);
        }

        /// <summary>
        /// Combines the array contents, so two equal settings with separate arrays hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = new HashCode();
            // Adds each element rather than the array reference; the null fallback lets instances
            // whose arrays were never set still hash.
            foreach (var name in _columnNames ?? Array.Empty<string>()) hash.Add(name);
            foreach (var name in _rowNames ?? Array.Empty<string>()) hash.Add(name);
            hash.Add(ShowColumnNames);
            hash.Add(ShowRowNames);
            return hash.ToHashCode();
        }

        /// <summary>
        /// Both lists are empty, so its selectors always fall through to the aspect fallback; each
        /// access builds a new instance.
        /// </summary>
        public static GridLayoutSetting Default =>
            new GridLayoutSetting(Array.Empty<string>(), Array.Empty<string>(), true, true);
    }
}
