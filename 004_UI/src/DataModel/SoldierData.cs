/*
 * Keeps a player's soldier counts in three pools, each keyed by soldier id: soldiers, troop
 * soldiers and the hospital dictionary inside hospitalInfo. Each pool has matching add, remove and
 * get operations. Removal deletes an entry once its count would reach zero, so stored counts stay
 * positive unless Set is given a negative value. The by-type queries scan every entry and decode
 * each key with SoldierConst.ParseSoldierID.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Const;
using MongoDB.Bson.Serialization.Attributes;
using Bson;

namespace DataModel
{
    [BsonModel]
    public sealed class SoldierData
    {
        public Dictionary<int, int> soldiers = new ();
        public Dictionary<int, SoldierRecruitInfo> recruitInfos = new ();
        public SoldierHospitalInfo hospitalInfo { get; set; } = new ();
        public Dictionary<int, int> troopSoldiers = new ();

        public long lastGiveMinimumTroopTime;

        public Dictionary<int, long> soldierGiftIds {get;set;} = new ();
        
        public int GetSoldierCount(int soldierID)
        {
            return soldiers.GetValueOrDefault(soldierID, 0);
        }
        
        public int GetSoldierCountByType(int soldierType)
        {
            // The first item returned by ParseSoldierID is compared with soldierType, and the
            // values of all matching ids are summed. The whole dictionary is scanned on every
            // call.
            return soldiers.Where(kv => SoldierConst.ParseSoldierID(kv.Key).Item1 == soldierType).Sum(kv => kv.Value);
        }

        public int GetSoldierTotalCount()
        {
            return soldiers.Values.Sum();
        }

        public int SetSoldierCount(int soldierID, int count)
        {
            // A count of 0 removes the key, so zero is never stored. Any other value, negative
            // included, is written as given.
            if (count == 0)
            {
                soldiers.Remove(soldierID);
            }
            else
            {
                soldiers[soldierID] = count;
            }
            return count;
        }
        
        public int AddSoldier(int soldierID, int count)
        {
            var curCount = soldiers.GetValueOrDefault(soldierID, 0);
            // The new count is combined through MathUtility.SafeAdd rather than plain addition,
            // and the stored result is returned.
            soldiers[soldierID] = MathUtility.SafeAdd(curCount, count);
            return soldiers[soldierID];
        }

        public int RemoveSoldier(int soldierID, int count)
        {
            if (soldiers.TryGetValue(soldierID, out var existCount))
            {
                // Removing 3 from 5 leaves 2. Removing 5 or 7 deletes the entry, and the method
                // then returns 0. An absent id is left untouched and also returns 0.
                if (existCount > count)
                {
                    soldiers[soldierID] = existCount - count;
                }
                else
                {
                    soldiers.Remove(soldierID);
                }
            }

            return soldiers.GetValueOrDefault(soldierID);
        }

        public void AddTroopSoldier(int soldierID, int count)
        {
            var curTroopSoldierCount = troopSoldiers.GetValueOrDefault(soldierID, 0);
            troopSoldiers[soldierID] = MathUtility.SafeAdd(curTroopSoldierCount, count);
        }

        public void RemoveTroopSoldier(int soldierID, int count)
        {
            // Unlike RemoveSoldier, this returns nothing. It follows the same rule: subtract, or
            // delete the entry when the removal reaches or exceeds the stored count.
            if (!troopSoldiers.TryGetValue(soldierID, out var existCount))
            {
                return;
            }

            if (existCount > count)
            {
                troopSoldiers[soldierID] = existCount - count;
            }
            else
            {
                troopSoldiers.Remove(soldierID);
            }
        }

        public int GetTroopSoldierCount(int soldierID)
        {
            return troopSoldiers.GetValueOrDefault(soldierID, 0);
        }
        
        public int GetTroopSoldierCountByType(int soldierType)
        {
            return troopSoldiers.Where(kv => SoldierConst.ParseSoldierID(kv.Key).Item1 == soldierType).Sum(kv => kv.Value);
        }

        public void AddHospitalSoldier(int soldierID, int count)
        {
            var curCount = hospitalInfo.soldiers.GetValueOrDefault(soldierID, 0);
            // The hospital counts live on the shared hospitalInfo object, so replacing that
            // property discards them.
            hospitalInfo.soldiers[soldierID] = MathUtility.SafeAdd(curCount, count);
        }

        public int RemoveHospitalSoldier(int soldierID, int count)
        {
            // Same rule as RemoveSoldier: subtract, or delete the entry at or below zero, and
            // return what remains, which is 0 when absent.
            if (hospitalInfo.soldiers.TryGetValue(soldierID, out var existCount))
            {
                if (existCount > count)
                {
                    hospitalInfo.soldiers[soldierID] = existCount - count;
                }
                else
                {
                    hospitalInfo.soldiers.Remove(soldierID);
                }
            }

            return hospitalInfo.soldiers.GetValueOrDefault(soldierID);
        }
        
        public int GetHospitalSoldierCount(int soldierID)
        {
            return hospitalInfo.soldiers.GetValueOrDefault(soldierID);
        }
        
        public void SetHospitalSoldierCount(int soldierID, int count)
        {
            if (count == 0)
            {
                hospitalInfo.soldiers.Remove(soldierID);
            }
            else
            {
                hospitalInfo.soldiers[soldierID] = count;
            }
        }

        public int GetHospitalSoldierTotalCount()
        {
            return hospitalInfo.soldiers.Values.Sum();
        }

        public bool IsHospitalCuring()
        {
            // Only curingSoldiers is checked here; the hospital's time fields are not consulted.
            return hospitalInfo.curingSoldiers.Count > 0;
        }

        public void UpdateSoldierGiftId(int soldierType, long giftId)
        {
            // Overwrites any earlier gift id for the soldier type.
            soldierGiftIds[soldierType] = giftId;
        }
    }
}
