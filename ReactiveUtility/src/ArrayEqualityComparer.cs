/*
 * Compares arrays by their element sequences, treating two nulls as equal and a null against an
 * array as unequal.
 */
using System.Linq;

namespace ReactiveUtility
{
    public class ArrayEqualityComparer<T> : System.Collections.Generic.IEqualityComparer<T[]>
    {
        public bool Equals(T[] x, T[] y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return x.SequenceEqual(y);
        }

        public int GetHashCode(T[] obj)
        {
            // Equal arrays always share a length, so hashing only the length stays consistent with
            // Equals; {1,2} and {3,4} both hash to 2's hash.
            return obj.Length.GetHashCode();
        }
    }
}
