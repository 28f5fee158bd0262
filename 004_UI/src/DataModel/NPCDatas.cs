/*
 * Stores NPCs by id in a persisted dictionary, together with two thief timestamps. SetNPC inserts
 * a new NPC or updates the fields of an existing entry in place. Lookups by cfgID or kind scan
 * every entry and return the first match in dictionary order, or null if none matches. The
 * GetAllNPCIDs methods append to a list the caller supplies and do not clear it first.
 */
using System.Collections.Generic;
using alteria;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class NPCDatas
    {
        public Dictionary<long, NPCData> datas = new Dictionary<long, NPCData>();
        public long lastThiefRewardTime;//上次领取小偷奖励的时间
        public long thiefCreateTime; //上次生成小偷的时间
        
        public void SetNPC(NPCData npc)
        {
            // Updates the stored object rather than replacing it, so references already held
            // elsewhere see the new values; fields other than cfgID, kind and linkID keep their
            // old values.
            if (datas.TryGetValue(npc.id, out var npcData))
            {
                npcData.cfgID = npc.cfgID;
                npcData.kind = npc.kind;
                npcData.linkID = npc.linkID;
            }
            else
            {
                datas.Add(npc.id, npc);
            }
        }
        
        public NPCData RemoveNPC(long id)
        {
            // Returns the type's default when the id is absent.
            datas.Remove(id, out var data);
            return data;
        }
        
        public NPCData GetNPC(long id)
        {
            return datas.GetValueOrDefault(id);
        }

        /// <summary>
        /// When several NPCs share a cfgID, which one is returned depends on dictionary enumeration
        /// order.
        /// </summary>
        public NPCData GetNPCByCfgID(int cfgID)
        {
            foreach (var (_, npcData) in datas)
            {
                if (npcData.cfgID == cfgID)
                    return npcData;
            }

            return null;
        }
        
        public NPCData GetNPCByKind(NPCKind kind)
        {
            foreach (var (_, npcData) in datas)
            {
                if (npcData.kind == kind)
                    return npcData;
            }

            return null;
        }

        /// <summary>
        /// Appends to ids, so pass an empty list to get only these ids.
        /// </summary>
        public void GetAllNPCIDs(IList<long> ids)
        {
            foreach (var (npcID, _) in datas)
            {
                ids.Add(npcID);
            }
        }
        
        public void GetAllNPCIDsByKind(NPCKind kind, IList<long> ids)
        {
            foreach (var (npcID, npcData) in datas)
            {
                if (npcData.kind == kind)
                    ids.Add(npcID);
            }
        }

        public int NPCCount => datas.Count;
    }
}
