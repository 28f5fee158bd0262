/*
 * Records which quest configs a player has unlocked and has viewed, using bool maps as sets where
 * only true is ever written.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class ExploreData
    {
        public Dictionary<int, bool> unlockedQuestCfgIDs      = new Dictionary<int, bool>();
        public Dictionary<int, bool> viewQuestCfgIDs          = new Dictionary<int, bool>();

        public void UnlockQuest(int questCfgID)
        {
            unlockedQuestCfgIDs[questCfgID] = true;
        }

        public bool QuestIsUnlocked(int questCfgID)
        {
            // TryGetValue leaves isUnlocked false for a missing ID, so an unknown quest reads as
            // locked; QuestIsView works the same way.
            unlockedQuestCfgIDs.TryGetValue(questCfgID, out var isUnlocked);
            return isUnlocked;
        }

        public void QuestView(int questCfgID)
        {
            viewQuestCfgIDs[questCfgID] = true;
        }

        public bool QuestIsView(int questCfgID)
        {
            viewQuestCfgIDs.TryGetValue(questCfgID, out var isView);
            return isView;
        }
    }
}
