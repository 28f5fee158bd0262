/*
 * Voyage activity messages: two record items pairing an item config ID with a count, a land's
 * level and exp, a per-step state with event IDs, a treasure index and two int-keyed maps, and an
 * int-keyed Int64 reward map. ServerActivityVoyageStepInfo is the composite: its Encode and Decode
 * hand each map value to ActivityVoyageLandInfo or ActivityVoyageRewardInfo, which encode their
 * own fields on the same writer or reader. Each Decode starts by resetting its fields, reads tags
 * until ReadTag returns 0 and skips unknown ones, so a missing field comes back at its default.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace alteria
{
    /// <summary>
    /// num is Int32 here, while ActivityVoyageRecordItem.num is Int64, so counts beyond the Int32
    /// range cannot be carried by this message.
    /// </summary>
    public sealed class ServerActivityVoyageBestRecordItem : GARBEZO.Google.Protobuf.IMessage
    {
        public Int64 playerId {get; set;}
        public Int32 itemCfgId {get; set;}
        public Int32 num {get; set;}

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Fields 1 to 3 are varints (tags 8, 16 and 24); zero values are left out.
            if (playerId != default(Int64))
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerId);
            }

            if (itemCfgId != default(Int32))
            {
                writer.WriteTag(16);
                writer.WriteInt32(itemCfgId);
            }

            if (num != default(Int32))
            {
                writer.WriteTag(24);
                writer.WriteInt32(num);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Resetting before the loop makes a missing field decode as 0 instead of keeping an
            // earlier value.
            this.playerId = default(Int64);
            this.itemCfgId = default(Int32);
            this.num = default(Int32);
            uint tagNum;
            while ((tagNum = reader.ReadTag()) != 0)
            {
                switch (tagNum)
                {
                    case 8: //playerId
                        this.playerId = reader.ReadInt64();
                        break;
                    case 16: //itemCfgId
                        this.itemCfgId = reader.ReadInt32();
                        break;
                    case 24: //num
                        this.num = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.playerId = 0;
            this.itemCfgId = 0;
            this.num = 0;
        }
    }

    /// <summary>
    /// Value type of ServerActivityVoyageStepInfo.isLandExp, holding level and exp as fields 1 and
    /// 2.
    /// </summary>
    public sealed class ActivityVoyageLandInfo : GARBEZO.Google.Protobuf.IMessage
    {
        public Int32 level {get; set;}
        public Int32 exp {get; set;}

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (level != default(Int32))
            {
                writer.WriteTag(8);
                writer.WriteInt32(level);
            }

            // A land at level 0 with 0 exp encodes to no bytes at all, and its map entry then
            // holds an empty nested message.
            if (exp != default(Int32))
            {
                writer.WriteTag(16);
                writer.WriteInt32(exp);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.level = default(Int32);
            this.exp = default(Int32);
            uint tagNum;
            while ((tagNum = reader.ReadTag()) != 0)
            {
                switch (tagNum)
                {
                    case 8: //level
                        this.level = reader.ReadInt32();
                        break;
                    case 16: //exp
                        this.exp = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.level = 0;
            this.exp = 0;
        }
    }

    /// <summary>
    /// Two-field record item; num goes through WriteInt64 and ReadInt64, unlike the best-record
    /// item's Int32 count.
    /// </summary>
    public sealed class ActivityVoyageRecordItem : GARBEZO.Google.Protobuf.IMessage
    {
        public Int32 itemCfgId {get; set;}
        public Int64 num {get; set;}

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (itemCfgId != default(Int32))
            {
                writer.WriteTag(8);
                writer.WriteInt32(itemCfgId);
            }

            if (num != default(Int64))
            {
                writer.WriteTag(16);
                writer.WriteInt64(num);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.itemCfgId = default(Int32);
            this.num = default(Int64);
            uint tagNum;
            while ((tagNum = reader.ReadTag()) != 0)
            {
                switch (tagNum)
                {
                    case 8: //itemCfgId
                        this.itemCfgId = reader.ReadInt32();
                        break;
                    case 16: //num
                        this.num = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.itemCfgId = 0;
            this.num = 0;
        }
    }

    public sealed class ServerActivityVoyageStepInfo : GARBEZO.Google.Protobuf.IMessage
    {
        public Int32 step {get; set;}
        /// <summary>
        /// Event IDs are stored packed (see Encode); the private setter keeps the list instance, so
        /// Decode and Reset clear it in place.
        /// </summary>
        public List<Int32> eventIds {get; private set;} = new List<Int32>();
        public Int32 treasureIndex {get; set;}
        /// <summary>
        /// Both maps are keyed by Int32 and use protobuf map entries: isLandExp as field 4 (tag 34)
        /// and rewardInfo as field 5 (tag 42).
        /// </summary>
        public Dictionary<Int32, ActivityVoyageLandInfo> isLandExp {get; private set;} = new Dictionary<Int32, ActivityVoyageLandInfo>();
        public Dictionary<Int32, ActivityVoyageRewardInfo> rewardInfo {get; private set;} = new Dictionary<Int32, ActivityVoyageRewardInfo>();

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (step != default(Int32))
            {
                writer.WriteTag(8);
                writer.WriteInt32(step);
            }

            // The packed eventIds block is written without a condition under tag 18 (field 2,
            // length-delimited), so an empty list still emits a tag and an empty block. Its items
            // are raw varints with no per-item tags.
            writer.WriteTag(18);
            writer.WriteMessageStart();

            foreach (var item in eventIds)
            {
                writer.WriteInt32(item);
            }

            writer.WriteMessageEnd();

            if (treasureIndex != default(Int32))
            {
                writer.WriteTag(24);
                writer.WriteInt32(treasureIndex);
            }

            // Each land entry wraps the key (tag 8) and an ActivityVoyageLandInfo (tag 18); a null
            // value skips tag 18 and decodes back as null.
            foreach (var kv in isLandExp)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();

                if (kv.Key != default(Int32))
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }

                if (kv.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();

                    if (kv.Value != null)
                    {
                        kv.Value.Encode(writer);
                    }

                    writer.WriteMessageEnd();
                }

                writer.WriteMessageEnd();
            }

            // Reward entries use the same entry layout under tag 42, with ActivityVoyageRewardInfo
            // encoding its own nested map inside the value.
            foreach (var kv in rewardInfo)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();

                if (kv.Key != default(Int32))
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }

                if (kv.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();

                    if (kv.Value != null)
                    {
                        kv.Value.Encode(writer);
                    }

                    writer.WriteMessageEnd();
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.step = default(Int32);
            this.eventIds.Clear();
            // The maps are cleared in place, so entries from an earlier decode do not survive into
            // this one.
            this.treasureIndex = default(Int32);
            this.isLandExp.Clear();
            this.rewardInfo.Clear();
            uint tagNum;
            while ((tagNum = reader.ReadTag()) != 0)
            {
                switch (tagNum)
                {
                    case 8: //step
                        this.step = reader.ReadInt32();
                        break;
                    case 18: //eventIds
                        if (reader.ReadMessageStart())
                        {
                            // Reads Int32 varints until the packed block's limit; for event IDs 3,
                            // 7, 7 the list gets all three, the duplicate included, in stream
                            // order.
                            while (!reader.ReachedLimit)
                            {
                                // The tag was consumed once for the whole block, so each element
                                // here is a bare varint.
                                var item = reader.ReadInt32();
                                this.eventIds.Add(item);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    case 24: //treasureIndex
                        this.treasureIndex = reader.ReadInt32();
                        break;
                    case 34: //isLandExp
                        if (reader.ReadMessageStart())
                        {
                            // Locals for a single map entry; they start at the values Encode
                            // omits, so absent inner tags yield key 0 or a null value.
                            Int32 key = 0;
                            ActivityVoyageLandInfo value = null;
                            uint tagNum2;
                            while ((tagNum2 = reader.ReadTag()) != 0)
                            {
                                switch (tagNum2)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        value = new ActivityVoyageLandInfo();
                                        if (reader.ReadMessageStart())
                                        {
                                            value.Decode(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Add throws ArgumentException on a repeated key, since the map was
                            // cleared at the start of Decode and is never overwritten.
                            this.isLandExp.Add(key, value);
                            reader.ReadMessageEnd();
                        }

                        break;
                    case 42: //rewardInfo
                        if (reader.ReadMessageStart())
                        {
                            // Same entry pattern as isLandExp, with ActivityVoyageRewardInfo as
                            // the value type.
                            Int32 key = 0;
                            ActivityVoyageRewardInfo value = null;
                            uint tagNum2;
                            while ((tagNum2 = reader.ReadTag()) != 0)
                            {
                                switch (tagNum2)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        // A fresh ActivityVoyageRewardInfo is created for each
                                        // value tag; its own Decode then clears and fills its
                                        // rewards map.
                                        value = new ActivityVoyageRewardInfo();
                                        if (reader.ReadMessageStart())
                                        {
                                            value.Decode(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            this.rewardInfo.Add(key, value);
                            reader.ReadMessageEnd();
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Clears the same five members that Decode clears, leaving the collection instances in
        /// place.
        /// </summary>
        public void Reset()
        {
            this.step = default(Int32);
            this.eventIds.Clear();
            this.treasureIndex = default(Int32);
            this.isLandExp.Clear();
            this.rewardInfo.Clear();
        }
    }

    /// <summary>
    /// Int32 → Int64 map nested as the value of ServerActivityVoyageStepInfo.rewardInfo, so rewards
    /// sit two map levels deep on the wire.
    /// </summary>
    public sealed class ActivityVoyageRewardInfo : GARBEZO.Google.Protobuf.IMessage
    {
        public Dictionary<Int32, Int64> rewards {get; private set;} = new Dictionary<Int32, Int64>();

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Each pair becomes a tag-10 entry (field 1, length-delimited) with key tag 8 and
            // value tag 16. A pair 5 → 200 carries both tags, while 5 → 0 carries only the key and
            // still decodes back as 5 → 0.
            foreach (var kv in rewards)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();

                if (kv.Key != default(Int32))
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }

                if (kv.Value != default(Int64))
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(kv.Value);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.rewards.Clear();
            uint tagNum;
            while ((tagNum = reader.ReadTag()) != 0)
            {
                switch (tagNum)
                {
                    case 10: //rewards
                        // An entry whose ReadMessageStart returns false is not added.
                        if (reader.ReadMessageStart())
                        {
                            Int32 key = 0;
                            // value starts at 0, the amount Encode omits, which is why a zero
                            // amount round-trips.
                            Int64 value = 0;
                            uint tagNum2;
                            while ((tagNum2 = reader.ReadTag()) != 0)
                            {
                                switch (tagNum2)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A repeated key in one stream makes Add throw ArgumentException
                            // instead of summing or overwriting.
                            this.rewards.Add(key, value);
                            reader.ReadMessageEnd();
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            // Leaves an empty map, the same state Decode starts from.
            this.rewards.Clear();
        }
    }
}
