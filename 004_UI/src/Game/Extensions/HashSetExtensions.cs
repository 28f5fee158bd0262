using System.Collections.Generic;

namespace Game.Extensions
{
    public static class HashSetExtensions
    {
        /// <summary>
        /// Adds each item to the set; items it holds already stay once.
        /// </summary>
        public static void AddRange<T>(this HashSet<T> set, IEnumerable<T> items)
        {
            set.UnionWith(items);
        }
    }
}
