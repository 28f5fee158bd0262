/*
 * Extension helpers for lists: a linear IndexOf, an in-place Shuffle built on Swap and one shared
 * Random, and Sample, which shuffles a copy and takes its first count items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Game.Extensions
{
    public static class ListEx
    {
        private static readonly Random sRandom = new Random((int)GameCommon.GameTime.Time);

        public static int IndexOf<T>(this IReadOnlyList<T> list, T item)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (EqualityComparer<T>.Default.Equals(list[i], item))
                {
                    return i;
                }
            }
            return -1;
        }

        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // The index is drawn from the range not yet fixed, [i, Count-1]. With 4 items and
                // i = 1, Next() % 3 gives 0..2, so randomIndex is 1..3. On the last pass only i
                // itself remains.
                int randomIndex = i + sRandom.Next() % (list.Count - i);
                Swap(list, i, randomIndex);
            }
        }

        public static IList<T> Swap<T>(this IList<T> list, int i, int j)
        {
            (list[j], list[i]) = (list[i], list[j]);
            return list;
        }

        public static IEnumerable<T> Sample<T>(this IReadOnlyList<T> list, int count)
        {
            var result = new List<T>(list);
            result.Shuffle();
            return result.Take(count);
        }
    }
}
