/*
 * Orders UIReplayPerformBase items by Sort, then by the integer value of PerformType, with null
 * placed before any item.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using Logic;
using UnityEngine;

namespace UI
{
    public class UIReplayPerformBaseComparer : IComparer<UIReplayPerformBase>
    {
        /// <summary>
        /// Shared instance; the comparer has no state.
        /// </summary>
        public static UIReplayPerformBaseComparer Default = new UIReplayPerformBaseComparer();

        public int Compare(UIReplayPerformBase x, UIReplayPerformBase y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (y == null)
            {
                return 1;
            }
            if (x == null)
            {
                return -1;
            }

            if (x.Sort != y.Sort)
            {
                return x.Sort.CompareTo(y.Sort);
            }

            // Only reached on a Sort tie. For example, Sort 2 with PerformType 1 against Sort 2
            // with PerformType 3 gives -1.
            return ((int) x.PerformType).CompareTo((int) y.PerformType);
        }
    }
}
