/*
 * Persisted state for intelligence tasks: level and store task counters, a pirate task, a snapshot
 * of the strongest heroes and soldiers, per-task data by id, and the troop used for autocomplete.
 * SetAutocompleteTroop fills the owned autocomplete collections, and ResetAutocompleteData empties
 * them again along with the autocomplete time and ids.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using alteria;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class IntelligenceData
    {
        public int level;
        public int receivedNum;
        public int storeTaskNum;
        public long lastCalcStoreTaskNumTime;
        public long remainingStoreTaskNumTime;
        public long pirateTaskID;
        public int pirateLevel;
        public int boughtStoreTaskNum;
        public long strongestPower;
        public long autocompleteEndTime;
        public int autocompleteShipID;
        public long curAutocompleteTaskID;
        public long curAutocompleteTroopID;
        public Dictionary<long, IntelligenceTaskData> tasks = new();
        public List<long> strongestHeroIds = new();
        public Dictionary<int, int> strongestSoldiers = new();
        public Dictionary<long, int> actvTaskMaxLevels = new();
        
        public List<long> autocompleteHeroIDs = new List<long>();
        public Dictionary<int, int> autocompleteSoldiers = new Dictionary<int, int>();
        
        public List<int> autocompleteTaskCfgIDs = new List<int>();

        /// <summary>
        /// Clears and refills the existing collections rather than storing the arguments, so later
        /// changes to the caller's heroIDs or soldiers do not reach this object.
        /// </summary>
        public void SetAutocompleteTroop(int shipID, IReadOnlyList<long> heroIDs, IReadOnlyDictionary<int, int> soldiers)
        {
            autocompleteShipID = shipID;
            autocompleteHeroIDs.Clear();
            autocompleteHeroIDs.AddRange(heroIDs);
            
            autocompleteSoldiers.Clear();
            foreach (var (k, v) in soldiers) 
                autocompleteSoldiers.Add(k, v);
        }

        /// <summary>
        /// autocompleteTaskCfgIDs and the strongest-troop fields are not touched here, so they
        /// survive a reset.
        /// </summary>
        public void ResetAutocompleteData()
        {
            autocompleteEndTime = 0;
            curAutocompleteTaskID = 0;
            curAutocompleteTroopID = 0;
            autocompleteShipID = 0;
            autocompleteHeroIDs.Clear();
            autocompleteSoldiers.Clear();
        }
    }
}
