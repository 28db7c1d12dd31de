// Stand-in for Zenject's ModestTree.LinqExtensions: the IsEmpty helper the tree uses (own code, not Zenject's).
using System.Collections.Generic;
using System.Linq;

namespace ModestTree
{
    public static class LinqExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> enumerable) => !enumerable.Any();
    }
}
