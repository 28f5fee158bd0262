// Stand-in for the Odin Inspector plug-in's Sirenix.Utilities.LinqExtensions (the two extension methods the project calls).
using System;
using System.Collections.Generic;

namespace Sirenix.Utilities
{
    public static class LinqExtensions
    {
        // Runs the action on each element; returns the source.
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
            return source;
        }

        public static void AddRange<T>(this HashSet<T> hashSet, IEnumerable<T> range)
        {
            foreach (var item in range)
                hashSet.Add(item);
        }
    }
}
