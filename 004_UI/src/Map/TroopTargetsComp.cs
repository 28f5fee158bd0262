/*
 * Records which troops target this unit. For a resource house the troop IDs are kept in a separate
 * set for each resource index. For any other unit they go into one shared set. The unit's type is
 * checked on every add and remove to choose the store.
 */
using System.Collections.Generic;
using GameCommon;
using UnitType = alteria.UnitType;

namespace Map
{
    [NameAttribute("TroopTargetsComp")]
    public class TroopTargetsComp : UnitComp
    {
        //部队：联盟圣地可能有多个，取得那个有的就是哪个
        private HashSet<long> mTroopIds = new();
        public HashSet<long> AllTroopIds => mTroopIds; //适用于联盟圣地，和资源田
        //部队：领地部队只有一个
        public HashSet<long> GetResTroopIds(int resIndex)
        {
            // Returns null, not an empty set, when no troop was ever added for that index. A set
            // that RemoveTroopId has emptied stays in the dictionary and comes back empty.
            return mResTroopIds.GetValueOrDefault(resIndex, null);
        }
        public Dictionary<int, HashSet<long>> mResTroopIds = new Dictionary<int, HashSet<long>>(); //只用于领地

        public void AddTroopId(long troopId, int resIndex)
        {
            if (Master.UnitType == (int)UnitType.ResourceHouse)
            {
                if (!mResTroopIds.TryGetValue(resIndex, out var troopIds))
                {
                    troopIds = new HashSet<long>();
                    mResTroopIds[resIndex] = troopIds;
                }

                troopIds.Add(troopId);
            }
            else
            {
                mTroopIds.Add(troopId);
            }
        }

        public void RemoveTroopId(long troopId, long ownerID, int resIndex)
        {
            if (Master.UnitType == (int)UnitType.ResourceHouse)
            {
                if (mResTroopIds.TryGetValue(resIndex, out var troopIds))
                {
                    troopIds.Remove(troopId);
                }
            }
            else
            {
                mTroopIds.Remove(troopId);
            }
        }
    }
}
