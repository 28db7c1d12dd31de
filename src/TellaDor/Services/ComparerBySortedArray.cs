using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// Orders items by their position in a reference list; items not in it go last.
    /// </summary>
    public class ComparerBySortedArray<T> : IComparer<T>
    {
        private readonly IList<T> order;

        public ComparerBySortedArray(IList<T> order)
        {
            this.order = order;
        }

        public int Compare(T x, T y)
        {
            return Index(x).CompareTo(Index(y));
        }

        private int Index(T item)
        {
            int index = order.IndexOf(item);
            return index < 0 ? int.MaxValue : index;
        }
    }
}
