/*
 * Defines protobuf-style wire messages for NPC chat entries, file or emoticon chat entries, player
 * union summaries, keyed numeric attribute sets and per-soldier troop counts. Every class
 * implements IMessage with one pattern. Encode writes each scalar field under its tag only when it
 * differs from its default. Decode first restores every default, then reads tags until ReadTag
 * returns 0 and skips unknown ones, so omitted fields come back as defaults. Reset restores the
 * same defaults so an instance can be reused. The two chat classes add a BsonIgnore'd Content
 * property that turns the stored fields into display text through LocalizationMgr.
 */
using System;
using System.Collections.Generic;
using TGS;
using GARBEZO.Google.Protobuf;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using MongoDB.Bson;
using UI;
using GARBEZO.Localization;
using System.IO;

namespace alteria
{
    public sealed class NpcChatInfo : IMessage
    {
        /// <summary>
        /// BsonIgnore keeps this computed text out of BSON serialization; only the raw fields below
        /// carry the data.
        /// </summary>
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public string Content
        {
            get
            {
                // The text depends on chatType: Text shows content verbatim, Tid treats content as
                // a localization key, and the other listed types ignore content and use a fixed
                // key. Any unlisted chatType yields an empty string.
                switch (chatType)
                {
                    case NpcChatType.Text: return content;
                    case NpcChatType.NewSeaarea: return LocalizationMgr.Get("Text_NewSeaOpenWelcome");
                    case NpcChatType.WonderOpen: return LocalizationMgr.Get("Text_LairOpen_Title");
                    case NpcChatType.Tid: return LocalizationMgr.Get(content);
                    case NpcChatType.WonderEnd: return LocalizationMgr.Get("Text_LairBattleResult_Title");
                    default: return "";
                }
            }
        }

        public string content { get; set; } = "";

        public int npcId { get; set; }

        /// <summary>
        /// The setter is private, so this list instance lasts for the object's lifetime; Decode and
        /// Reset clear it in place instead of replacing it.
        /// </summary>
        public List<string> args { get; private set; } = new List<string>();

        public long endTime { get; set; }

        public NpcChatType chatType { get; set; }

    
        public void Encode(CodedOutputStream writer)
        {
            // Scalar fields equal to their default (0, empty string, NpcChatType.Text) are not
            // written, and Decode restores those defaults before reading, so a round trip keeps
            // them. Tag 8 is field 1 as a varint (1 << 3 | 0).
            if (this.npcId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.npcId);
            }
            if (!string.IsNullOrEmpty(this.content))
            {
                // Tag 18 is field 2 with wire type 2, a length-prefixed string.
                writer.WriteTag(18);
                writer.WriteString(this.content);
            }
            if (this.endTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.endTime);
            }
            // Text is treated as the default chatType here and in Decode, so a Text message
            // carries no field 4.
            if (this.chatType != NpcChatType.Text)
            {
                writer.WriteTag(32);
                writer.WriteEnum((int)this.chatType);
            }
            // args is a repeated field: each element gets its own tag 42 (field 5,
            // length-delimited), in list order, and an empty list writes nothing.
            foreach (var arg in args)
            {
                writer.WriteTag(42);
                writer.WriteString(arg);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Defaults are restored first because absent fields are not on the wire; without this
            // a reused instance would keep values from its previous decode.
            this.npcId = 0;
            this.content = "";
            this.endTime = 0L;
            this.chatType = NpcChatType.Text;
            this.args.Clear();
            uint num;
            // Reading stops at the first zero tag, and tags not listed below go to SkipLastField,
            // so fields this class does not know are passed over.
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8: this.npcId = reader.ReadInt32(); break;
                    case 18: this.content = reader.ReadString(); break;
                    case 24: this.endTime = reader.ReadInt64(); break;
                    case 32: this.chatType = (NpcChatType)reader.ReadEnum(); break;
                    case 42:
                        string arg = reader.ReadString();
                        // Each tag 42 appends one entry, so args is rebuilt in wire order.
                        args.Add(arg);
                        break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        /// <summary>
        /// Sets the same defaults Decode starts from.
        /// </summary>
        public void Reset()
        {
            this.npcId = 0;
            this.content = "";
            this.endTime = 0L;
            this.chatType = NpcChatType.Text;
            this.args.Clear();
        }
    }

    public sealed class FileChatInfo : IMessage
    {
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public string Content
        {
            get
            {
                // Only Gif entries have text: cfgId is looked up through CEmoticons, and that
                // entry's Name is used as a localization key. If the lookup gives null, an empty
                // key is passed. Every other fileType returns an empty string.
                if (fileType == FileChatType.Gif)
                {
                    return LocalizationMgr.Get(CEmoticons.I(cfgId)?.Name ?? "");
                }
                return "";
            }
        }

        public FileChatType fileType { get; set; }

        public int cfgId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // FileChatType.None and cfgId 0 are defaults and are not written; tag 8 is field 1 and
            // tag 16 is field 2, both varints.
            if (this.fileType != FileChatType.None)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.fileType);
            }
            if (this.cfgId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.cfgId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Start from defaults so fields missing from the stream read as None and 0.
            this.fileType = FileChatType.None;
            this.cfgId = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8: this.fileType = (FileChatType)reader.ReadEnum(); break;
                    case 16: this.cfgId = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            this.fileType = FileChatType.None;
            this.cfgId = 0;
        }
    }

    public sealed class PlayerSummaryUnionInfo : IMessage
    {
        public int unionFlag { get; set; }

        public string unionName { get; set; } = "";

        public long unionLeaderId { get; set; }

        public string unionNickName { get; set; } = "";

        public int memberClassId { get; set; }

        public long unionID { get; set; }

        public int unionNationFlag { get; set; }

        public int rallyMemberCapacity { get; set; }

        public long unionLeaderCityId { get; set; }

        public long shipId { get; set; }
    
        /// <summary>
        /// Copies nine of the ten fields from a UnionSummaryUnionInfo. memberClassId is not
        /// assigned here and keeps whatever value this object already had.
        /// </summary>
        public void CopyByUnionSummaryUnionInfo(UnionSummaryUnionInfo unionInfo)
        {
            unionID = unionInfo.unionID;
            unionName = unionInfo.unionName;
            unionNickName = unionInfo.unionNickName;
            unionFlag = unionInfo.unionFlag;
            unionLeaderId = unionInfo.unionLeaderId;
            unionNationFlag = unionInfo.unionNationFlag;
            rallyMemberCapacity = unionInfo.rallyMemberCapacity;
            unionLeaderCityId = unionInfo.unionLeaderCityId;
            shipId = unionInfo.shipId;
        }
    
        public void Encode(CodedOutputStream writer)
        {
            // Field numbers run 1 to 10 in the order written, with tag = field << 3 | wire type.
            // So unionName is 10 (field 1, string), unionFlag is 24 (field 3, varint) and shipId
            // is 80 (field 10, varint). Zero or empty values are left out.
            if (!string.IsNullOrEmpty(unionName))
            {
                writer.WriteTag(10); writer.WriteString(unionName);
            }
            if (!string.IsNullOrEmpty(unionNickName))
            {
                writer.WriteTag(18); writer.WriteString(unionNickName);
            }
            if (unionFlag != 0)
            {
                writer.WriteTag(24); writer.WriteInt32(unionFlag);
            }
            if (unionLeaderId != 0L)
            {
                writer.WriteTag(32); writer.WriteInt64(unionLeaderId);
            }
            if (memberClassId != 0)
            {
                writer.WriteTag(40); writer.WriteInt32(memberClassId);
            }
            if (unionID != 0L)
            {
                writer.WriteTag(48); writer.WriteInt64(unionID);
            }
            if (unionNationFlag != 0)
            {
                writer.WriteTag(56); writer.WriteInt32(unionNationFlag);
            }
            if (rallyMemberCapacity != 0)
            {
                writer.WriteTag(64); writer.WriteInt32(rallyMemberCapacity);
            }
            if (unionLeaderCityId != 0L)
            {
                writer.WriteTag(72); writer.WriteInt64(unionLeaderCityId);
            }
            if (shipId != 0L)
            {
                writer.WriteTag(80); writer.WriteInt64(shipId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Every field is cleared before reading so omitted ones decode as 0 or empty.
            this.unionName = "";
            this.unionNickName = "";
            this.unionFlag = 0;
            this.unionLeaderId = 0L;
            this.memberClassId = 0;
            this.unionID = 0L;
            this.unionNationFlag = 0;
            this.rallyMemberCapacity = 0;
            this.unionLeaderCityId = 0L;
            this.shipId = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 10: this.unionName = reader.ReadString(); break;
                    case 18: this.unionNickName = reader.ReadString(); break;
                    case 24: this.unionFlag = reader.ReadInt32(); break;
                    case 32: this.unionLeaderId = reader.ReadInt64(); break;
                    case 40: this.memberClassId = reader.ReadInt32(); break;
                    case 48: this.unionID = reader.ReadInt64(); break;
                    case 56: this.unionNationFlag = reader.ReadInt32(); break;
                    case 64: this.rallyMemberCapacity = reader.ReadInt32(); break;
                    case 72: this.unionLeaderCityId = reader.ReadInt64(); break;
                    case 80: this.shipId = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        /// <summary>
        /// Same defaults as the start of Decode.
        /// </summary>
        public void Reset()
        {
            this.unionName = "";
            this.unionNickName = "";
            this.unionFlag = 0;
            this.unionLeaderId = 0L;
            this.memberClassId = 0;
            this.unionID = 0L;
            this.unionNationFlag = 0;
            this.rallyMemberCapacity = 0;
            this.unionLeaderCityId = 0L;
            this.shipId = 0L;
        }
    }

    public sealed class MapNumericData : IMessage
    {
        public string sourceKey { get; set; } = "";

        /// <summary>
        /// Maps an attribute key to its value. The setter is private, so Decode and Reset clear
        /// this one instance in place.
        /// </summary>
        public Dictionary<long, long> attrVals { get; private set; } = new Dictionary<long, long>();
    
        /// <summary>
        /// Produces an independent copy: a new dictionary is filled entry by entry, so changing the
        /// clone's attrVals leaves this object's unchanged.
        /// </summary>
        public MapNumericData Clone()
        {
            var obj = new MapNumericData()
            {
                sourceKey = this.sourceKey
            };
            foreach (var val in attrVals)
            {
                obj.attrVals[val.Key] = val.Value;
            }
            return obj;
        }

        /// <summary>
        /// Value equality requires the same sourceKey, the same entry count, and every key here
        /// present in other with the same value. The count check makes the one-way key check
        /// sufficient; for example {1:5} against {1:5, 2:0} fails on count before any lookup.
        /// </summary>
        public bool Equals(MapNumericData other)
        {
            if (this.sourceKey != other.sourceKey) return false;
            if (this.attrVals.Count != other.attrVals.Count) return false;
            foreach (var data in this.attrVals)
            {
                if (!other.attrVals.ContainsKey(data.Key) || other.attrVals[data.Key] != data.Value) return false;
            }
            return true;
        }
    
        public void Encode(CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(this.sourceKey))
            {
                writer.WriteTag(10);
                writer.WriteString(this.sourceKey);
            }
            // attrVals is written as repeated field 3 (tag 26, length-delimited), one nested
            // message per entry in dictionary enumeration order. Inside each entry the key is
            // field 1 and the value is field 2.
            foreach (KeyValuePair<long, long> val in attrVals)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                
                // A zero key or value is omitted inside the entry, and the decoder's 0 defaults
                // restore it. So {0:7} writes only field 2 and reads back as key 0, value 7.
                if (val.Key != 0L)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(val.Key);
                }
                if (val.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(val.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.sourceKey = "";
            this.attrVals.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 10: this.sourceKey = reader.ReadString();break;
                    // Each tag 26 holds one entry. key1 and key2 start at 0 so a field missing
                    // from the entry decodes as 0.
                    case 26:
                    {
                        // When ReadMessageStart returns false, nothing is added for this tag.
                        if (reader.ReadMessageStart())
                        {
                            long key1 = 0L;
                            long key2 = 0L;
                            uint num1;
                            // The inner loop reads the entry's own tags until ReadTag returns 0,
                            // skipping any besides 8 and 16.
                            while ((num1 = reader.ReadTag()) != 0U)
                            {
                                switch (num1)
                                {
                                    case 8: key1 = reader.ReadInt64();break;
                                    case 16: key2 = reader.ReadInt64();break;
                                    default: reader.SkipLastField(); break;
                                }
                            }
                            // Decode cleared the map first, so Dictionary.Add throws
                            // ArgumentException only if the same key appears in two entries of one
                            // message.
                            attrVals.Add(key1, key2);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            this.sourceKey = "";
            this.attrVals.Clear();
        }
    }

    public sealed class TroopSoldierDetailInfo : IMessage
    {
        public int soldierId { get; set; }

        public int totalCount { get; set; }

        public int minorCount { get; set; }

        public int seriousCount { get; set; }

        public int deathCount { get; set; }

        public int healthCount { get; set; }

        /// <summary>
        /// Copies all six counts into a new instance.
        /// </summary>
        public TroopSoldierDetailInfo Clone()
        {
            return new TroopSoldierDetailInfo()
            {
                soldierId = this.soldierId,
                seriousCount = this.seriousCount,
                minorCount = this.minorCount,
                deathCount = this.deathCount,
                healthCount = this.healthCount, 
                totalCount = this.totalCount
            };
        }
    
        /// <summary>
        /// Fields 1 to 5 use tags 8 to 40. healthCount is field 7 (7 &lt;&lt; 3 | 0 = 56), and
        /// field 6 is neither written nor read, so on decode it goes to SkipLastField.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.soldierId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.soldierId);
            }
            if (this.totalCount != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.totalCount);
            }
            if (this.minorCount != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.minorCount);
            }
            if (this.seriousCount != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.seriousCount);
            }
            if (this.deathCount != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(this.deathCount);
            }
            if (this.healthCount != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(this.healthCount);
            }
        }

        /// <summary>
        /// Clearing first makes any count absent from the stream read as 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.soldierId = 0;
            this.totalCount = 0;
            this.minorCount = 0;
            this.seriousCount = 0;
            this.deathCount = 0;
            this.healthCount = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8: this.soldierId = reader.ReadInt32(); break;
                    case 16: this.totalCount = reader.ReadInt32(); break;
                    case 24: this.minorCount = reader.ReadInt32(); break;
                    case 32: this.seriousCount = reader.ReadInt32(); break;
                    case 40: this.deathCount = reader.ReadInt32(); break;
                    case 56: this.healthCount = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            this.soldierId = 0;
            this.totalCount = 0;
            this.minorCount = 0;
            this.seriousCount = 0;
            this.deathCount = 0;
            this.healthCount = 0;
        }
    }
}
