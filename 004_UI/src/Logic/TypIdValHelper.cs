/*
 * Builds IIDVal views from one id and value pair, from a list of IIDVal, or from a dictionary. The
 * list overloads fill the caller's list after clearing it, or create one sized to the input. For
 * null input they return and leave the list as it was. The dictionary overloads add entries in
 * ascending key order, sorting the keys in a pooled list that the using block returns to the pool.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon.Pool;

namespace Logic
{
    public static class TypIdValHelper
    {
        public static IIDVal Create(long id, long val)
        {
            return new IDValView { CfgID = id, Val = val };
        }

        public static void Create<T>(IReadOnlyList<T> typValIDs, ref List<IIDVal> list)
            where T : IIDVal
        {
            // A null source returns before Clear, so any earlier contents of list stay.
            if (typValIDs == null)
                return;

            if (list == null)
                list = new List<IIDVal>(typValIDs.Count);
            else
                list.Clear();

            // Each element is wrapped in a new IDValView, and the source order is kept.
            list.AddRange(typValIDs.Select(cur => new IDValView(cur)).Cast<IIDVal>());
        }
        public static void Create(IReadOnlyDictionary<long, long> typValIDs, ref List<IIDVal> list)
        {
            if (typValIDs == null)
                return;

            if (list == null)
                list = new List<IIDVal>(typValIDs.Count);
            else
                list.Clear();
            // Example: the dictionary {5:1, 2:7} gives (2,7) and then (5,1).
            using (var objInPool = ListPool<long>.Get(out var transPointChkList))
            {
                transPointChkList.AddRange(typValIDs.Keys);
                transPointChkList.Sort();
                foreach (var curId in transPointChkList)
                    list.Add(new IDValView(curId, typValIDs[curId]));
            }
        }
        
        public static void Create(IReadOnlyDictionary<int, int> typValIDs, ref List<IIDVal> list)
        {
            if (typValIDs == null)
                return;

            if (list == null)
                list = new List<IIDVal>(typValIDs.Count);
            else
                list.Clear();
            using (var objInPool = ListPool<int>.Get(out var transPointChkList))
            {
                transPointChkList.AddRange(typValIDs.Keys);
                transPointChkList.Sort();
                foreach (var curId in transPointChkList)
                    list.Add(new IDValView(curId, typValIDs[curId]));
            }
        }
        
    }
}
