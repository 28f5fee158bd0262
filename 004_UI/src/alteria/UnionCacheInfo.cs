/*
 * Caches a union's summary fields plus a map of counters keyed by rank type, and serialises them
 * with the tag scheme the other messages use. Encode writes only non-default values. Decode resets
 * everything to those defaults and then reads tags in any order, skipping unknown ones. The
 * counter map is encoded as repeated nested key/value entries. Two display properties build
 * strings from the name and server fields through UIHelper, and two methods read and accumulate
 * the counters.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;
using UI;

namespace alteria
{
    public sealed class UnionCacheInfo : IMessage {
        [BsonIgnore]
        public string ShowName
        {
            get
            {
                // Passes nickName and name to UIHelper.FormatUnionName on every read. Nothing is
                // cached, so the result always reflects the current field values.
                return UIHelper.FormatUnionName(nickName, name);
            }
        }
        
        public string ShowServerName
        {
            get
            {
                // Joins the server name for serverId and ShowName with a single space. For
                // example, a server name "S1" and a ShowName "X" give "S1 X".
                return UIHelper.GetServerName(serverId, "") + " " + ShowName;
            }
        }
        
        public int GetRankTotalBeThumbsUpCounts(int rankType)
        {
            // Returns 0 for a rank type that was never set, because GetValueOrDefault does not
            // throw on a missing key the way the indexer does.
            return rankTotalBeThumbsUpCounts.GetValueOrDefault(rankType);
        }
        
        public void AddRankTotalBeThumbsUpCounts(int rankType, int count)
        {
            // Reads the current count (0 if absent) and writes back the sum, creating the entry
            // when needed. With 3 stored, adding 2 gives 5; with nothing stored, adding 2 gives 2.
            // A negative count lowers the stored value.
            rankTotalBeThumbsUpCounts[rankType] = rankTotalBeThumbsUpCounts.GetValueOrDefault(rankType) + count;
        }
        
        public long unionId { get; set; }
        
        public string name { get; set; }="";
        
        public string nickName { get; set; }="";
        
        public int flag { get; set; }
        
        public int nationFlag { get; set; }
        
        public long totalPower { get; set; }
        
        public int num { get; set; }
        
        public int maxNum { get; set; }
        
        /// <summary>
        /// SeaAreaFlag.None is both the default and the value Encode treats as unset, so None is
        /// never written and decodes back as None.
        /// </summary>
        public SeaAreaFlag seaArea { get; set; }=SeaAreaFlag.None;
        
        /// <summary>
        /// The private setter keeps this one instance for the object's lifetime; Decode and Reset
        /// clear it in place.
        /// </summary>
        public Dictionary<int, int> rankTotalBeThumbsUpCounts { get; private set; } = new Dictionary<int, int>();
        
        public int totalTechResearchScore { get; set; }
        
        public int serverId { get; set; }
        
        public long leaderId { get; set; }
        
        public int gvgStarCount { get; set; }
        
        public void Encode(CodedOutputStream writer) {
            // Tags follow (field << 3) | wire type: 8 is field 1 as a varint, and 18 below is
            // field 2 length-delimited.
            if (this.unionId != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(this.unionId);
            }
            
            if (!string.IsNullOrEmpty(this.name)) {
                writer.WriteTag(18);
                writer.WriteString(this.name);
            }
            
            if (!string.IsNullOrEmpty(this.nickName)) {
                writer.WriteTag(26);
                writer.WriteString(this.nickName);
            }
            
            if (this.flag != 0) {
                writer.WriteTag(32);
                writer.WriteInt32(this.flag);
            }
            
            if (this.nationFlag != 0) {
                writer.WriteTag(40);
                writer.WriteInt32(this.nationFlag);
            }
            
            if (this.totalPower != 0L) {
                writer.WriteTag(48);
                writer.WriteInt64(this.totalPower);
            }
            
            if (this.num != 0) {
                writer.WriteTag(56);
                writer.WriteInt32(this.num);
            }
            
            if (this.maxNum != 0) {
                writer.WriteTag(64);
                writer.WriteInt32(this.maxNum);
            }
            
            // Tag 72 is field 9 as a varint. The enum is written as its int value, and only when
            // it is not None.
            if (this.seaArea != SeaAreaFlag.None) {
                writer.WriteTag(72);
                writer.WriteEnum((int)this.seaArea);
            }
            
            // Each pair becomes a field-10 entry message (tag 82). A zero key or zero value is
            // left out and decodes back as 0, so even a rank type mapped to 0 survives the round
            // trip as an empty entry.
            foreach (var kv in this.rankTotalBeThumbsUpCounts) {
                writer.WriteTag(82);
                writer.WriteMessageStart();
                if (kv.Key != 0) {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }
                if (kv.Value != 0) {
                    writer.WriteTag(16);
                    writer.WriteInt32(kv.Value);
                }
                writer.WriteMessageEnd();
            }
            
            if (this.totalTechResearchScore != 0) {
                writer.WriteTag(88);
                writer.WriteInt32(this.totalTechResearchScore);
            }
            
            if (this.serverId != 0) {
                writer.WriteTag(96);
                writer.WriteInt32(this.serverId);
            }
            
            if (this.leaderId != 0L) {
                writer.WriteTag(104);
                writer.WriteInt64(this.leaderId);
            }
            
            if (this.gvgStarCount != 0) {
                writer.WriteTag(112);
                writer.WriteInt32(this.gvgStarCount);
            }
        }
        
        public void Decode(CodedInputStream reader) {
            // Resets to the same defaults Encode skips, so a field absent from the stream ends up
            // as its default instead of keeping an older value.
            this.unionId = 0L;
            this.name = "";
            this.nickName = "";
            this.flag = 0;
            this.nationFlag = 0;
            this.totalPower = 0L;
            this.num = 0;
            this.maxNum = 0;
            this.seaArea = SeaAreaFlag.None;
            this.rankTotalBeThumbsUpCounts.Clear();
            this.totalTechResearchScore = 0;
            this.serverId = 0;
            this.leaderId = 0L;
            this.gvgStarCount = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0) {
                switch (tag) {
                case 8: {
                    this.unionId = reader.ReadInt64();
                    break;
                }
                case 18: {
                    this.name = reader.ReadString();
                    break;
                }
                case 26: {
                    this.nickName = reader.ReadString();
                    break;
                }
                case 32: {
                    this.flag = reader.ReadInt32();
                    break;
                }
                case 40: {
                    this.nationFlag = reader.ReadInt32();
                    break;
                }
                case 48: {
                    this.totalPower = reader.ReadInt64();
                    break;
                }
                case 56: {
                    this.num = reader.ReadInt32();
                    break;
                }
                case 64: {
                    this.maxNum = reader.ReadInt32();
                    break;
                }
                case 72: {
                    // The int read from the stream is cast straight to SeaAreaFlag, so a number
                    // with no named member is kept as that raw value.
                    this.seaArea = (SeaAreaFlag)reader.ReadEnum();
                    break;
                }
                case 82: {
                    // A false return from ReadMessageStart drops this entry without touching the
                    // dictionary.
                    if (!reader.ReadMessageStart()) {
                        break;
                    }
                    // Decode message map_entry.
                    int key = 0;
                    int value = 0;
                    uint subTag;
                    // Sub-fields may arrive in any order; whichever of key or value is missing
                    // stays 0.
                    while ((subTag = reader.ReadTag()) != 0) {
                        switch (subTag) {
                        case 8: {
                            key = reader.ReadInt32();
                            break;
                        }
                        case 16: {
                            value = reader.ReadInt32();
                            break;
                        }
                        default: {
                            reader.SkipLastField();
                            break;
                        }
                        }
                    }
                    // Add throws if the stream repeats a rank type; counts for the same rank type
                    // are not merged.
                    this.rankTotalBeThumbsUpCounts.Add(key, value);
                    reader.ReadMessageEnd(false);
                    break;
                }
                case 88: {
                    this.totalTechResearchScore = reader.ReadInt32();
                    break;
                }
                case 96: {
                    this.serverId = reader.ReadInt32();
                    break;
                }
                case 104: {
                    this.leaderId = reader.ReadInt64();
                    break;
                }
                case 112: {
                    this.gvgStarCount = reader.ReadInt32();
                    break;
                }
                default: {
                    reader.SkipLastField();
                    break;
                }
                }
            }
        }
        
        /// <summary>
        /// Puts the object back into the same blank state Decode starts from, without reading a
        /// stream and without replacing the dictionary.
        /// </summary>
        public void Reset() {
            this.unionId = 0L;
            this.name = "";
            this.nickName = "";
            this.flag = 0;
            this.nationFlag = 0;
            this.totalPower = 0L;
            this.num = 0;
            this.maxNum = 0;
            this.seaArea = SeaAreaFlag.None;
            this.rankTotalBeThumbsUpCounts.Clear();
            this.totalTechResearchScore = 0;
            this.serverId = 0;
            this.leaderId = 0L;
            this.gvgStarCount = 0;
        }
    }
}
