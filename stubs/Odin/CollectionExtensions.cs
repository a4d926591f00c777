// Stand-in for Odin's Sirenix.Utilities: the collection helper the game calls.
using System.Collections.Generic;

namespace Sirenix.Utilities
{
    public static class CollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this IList<T> list)
        {
            return list == null || list.Count == 0;
        }
    }
}
