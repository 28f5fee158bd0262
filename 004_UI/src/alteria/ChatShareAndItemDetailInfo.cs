/*
 * Defines a set of data messages that each turn themselves into a protobuf-style tag-and-value
 * byte stream through the GARBEZO.Google.Protobuf writer and reader, and back. They cover chat
 * share payloads, chat metadata, item add, reduce and use parameters, speed-up parameters, a union
 * summary and a player city sync record. Every type has the same three members: Encode writes each
 * scalar field as a tag followed by its value and leaves out fields at their zero or empty
 * default; Decode first restores those defaults and then reads tags until the reader yields 0,
 * dispatching known tags and skipping the rest; Reset restores the same defaults without reading.
 * Nested messages and map entries are opened and closed with paired Start and End calls on the
 * writer and reader, so Encode and Decode must keep the same tag numbers and the same nesting.
 */
using Bson;

namespace alteria
{
    /// <summary>
    /// 聊天分享物品信息
    /// </summary>
    public sealed class ChatShareItemInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Optional nested message; null means the field is absent, and Encode then writes nothing
        /// at all for this type.
        /// </summary>
        public EndowItemData itemInfo { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Field 1 with wire type 2 gives tag (1 << 3) | 2 = 10, and the EndowItemData's own
            // fields are written between WriteMessageStart and WriteMessageEnd as the body of that
            // tag.
            if (itemInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (itemInfo != null) itemInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Starting from null means a reused instance keeps nothing from an earlier Decode when
            // tag 10 is missing from the new stream.
            itemInfo = null;
            uint tag;
            // ReadTag yields 0 once the current message has no more fields, which ends the loop;
            // each case must consume exactly its own value so the next ReadTag lands on a tag.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // The new EndowItemData is assigned before ReadMessageStart is checked, so
                        // itemInfo is non-null after tag 10 even when ReadMessageStart returns
                        // false and no nested fields are read.
                        itemInfo = new EndowItemData();
                        if (reader.ReadMessageStart())
                        {
                            itemInfo.Decode(reader);
                            // Closes the scope opened by ReadMessageStart so the outer loop
                            // resumes with the next field of ChatShareItemInfo.
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        // Unknown tags are skipped rather than rejected, so a stream carrying
                        // fields this type has no case for still yields the known ones.
                        reader.SkipLastField(); break;
                }
            }
        }

        /// <summary>
        /// Leaves the instance in the same state Decode starts from.
        /// </summary>
        public void Reset()
        {
            itemInfo = null;
        }
    }

    /// <summary>
    /// 活动捐赠信息
    /// </summary>
    public sealed class ChatShareActivityDonateInfo : GARBEZO.Google.Protobuf.IMessage
    {
        public long playerId { get; set; }
        public long activityId { get; set; }
        public int itemId { get; set; }
        public int num { get; set; }
        public long score { get; set; }


        /// <summary>
        /// Every field here is a varint, so its tag is field number &lt;&lt; 3; for example score
        /// is field 5, giving 5 &lt;&lt; 3 = 40. Fields equal to zero are left out, so a zero and
        /// an absent field read back the same.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerId);
            }
            if (activityId != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(activityId);
            }
            if (itemId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(itemId);
            }
            if (num != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(num);
            }
            if (score != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(score);
            }
        }

        /// <summary>
        /// Fields are taken in whatever order their tags arrive; if a tag appears twice, the later
        /// value overwrites the earlier one.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            playerId = 0L;
            activityId = 0L;
            itemId = 0;
            num = 0;
            score = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        playerId = reader.ReadInt64();
                        break;
                    case 16:
                        activityId = reader.ReadInt64();
                        break;
                    case 24:
                        itemId = reader.ReadInt32();
                        break;
                    case 32:
                        num = reader.ReadInt32();
                        break;
                    case 40:
                        score = reader.ReadInt64();
                        break;
                    default:
                        // Skipping keeps the reader aligned on the next tag when an unrecognised
                        // field is met.
                        reader.SkipLastField(); break;
                }
            }
        }

        /// <summary>
        /// Same zeros as the start of Decode.
        /// </summary>
        public void Reset()
        {
            playerId = 0L;
            activityId = 0L;
            itemId = 0;
            num = 0;
            score = 0L;
        }
    }

    /// <summary>
    /// 聊天分享新闻内容
    /// </summary>
    public sealed class ChatShareNewsInfo : GARBEZO.Google.Protobuf.IMessage
    {
        public long time { get; set; }
        /// <summary>
        /// Starts as the empty string rather than null, matching what Decode and Reset assign and
        /// what Encode's IsNullOrEmpty check treats as absent.
        /// </summary>
        public string content { get; set; } = "";
        /// <summary>
        /// The private setter keeps one list instance for the object's lifetime; Decode and Reset
        /// clear it in place, so a caller holding the list sees the new contents.
        /// </summary>
        public System.Collections.Generic.List<string> args { get; private set; } = new System.Collections.Generic.List<string>();
        public int index { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (time != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(time);
            }
            if (!string.IsNullOrEmpty(content))
            {
                writer.WriteTag(18);
                writer.WriteString(content);
            }
            // A repeated field: each element gets its own tag 26, that is (3 << 3) | 2, including
            // empty strings, and an empty list writes nothing. Example: args ["a", "b"] is written
            // as tag 26 "a", then tag 26 "b".
            foreach (var v in args)
            {
                writer.WriteTag(26);
                writer.WriteString(v);
            }
            if (index != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(index);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            time = 0L;
            content = "";
            // Cleared rather than replaced, because the setter is private and the instance is
            // shared with callers.
            args.Clear();
            index = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        time = reader.ReadInt64();
                        break;
                    case 18:
                        content = reader.ReadString();
                        break;
                    // Each tag 26 appends one element, so the list comes back in the order the
                    // elements were written.
                    case 26:
                        var args_item = reader.ReadString();
                        args.Add(args_item);
                        break;
                    case 32:
                        index = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField(); break;
                }
            }
        }

        /// <summary>
        /// Clears args in place like Decode, keeping the same list instance.
        /// </summary>
        public void Reset()
        {
            time = 0L;
            content = "";
            args.Clear();
            index = 0;
        }
    }
    /// <summary>
    /// 英雄神跃分享信息
    /// </summary>
    public sealed class ChatShareHeroSecretInfo : GARBEZO.Google.Protobuf.IMessage
    {
        public int heroCfgId { get; set; }
        /// <summary>
        /// Same repeated-string layout as ChatShareNewsInfo.args, but on field 2 with tag (2
        /// &lt;&lt; 3) | 2 = 18.
        /// </summary>
        public System.Collections.Generic.List<string> args { get; private set; } = new System.Collections.Generic.List<string>();

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (heroCfgId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(heroCfgId);
            }
            // One tag 18 per element, in list order; an empty list adds no bytes.
            foreach (var v in args)
            {
                writer.WriteTag(18);
                writer.WriteString(v);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            heroCfgId = 0;
            // Emptied before the loop so elements from an earlier Decode are not kept alongside
            // the new ones.
            args.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        heroCfgId = reader.ReadInt32();
                        break;
                    case 18:
                        // Each occurrence of tag 18 adds one element, so duplicates are kept as
                        // separate entries.
                        var args_item = reader.ReadString();
                        args.Add(args_item);
                        break;
                    default:
                        reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            heroCfgId = 0;
            args.Clear();
        }
    }

    /// <summary>
    /// 玩家探访信息
    /// </summary>
    public sealed class ChatShareVisitInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Single varint field on tag 8; a playerId of 0 encodes as an empty message.
        /// </summary>
        public long playerId { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerId);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            playerId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        playerId = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            playerId = 0L;
        }
    }

    /// <summary>
    /// 英雄贴纸分享信息
    /// </summary>
    public sealed class ChatShareHeroStickerInfo : GARBEZO.Google.Protobuf.IMessage
    {
        public long playerId { get; set; }
        /// <summary>
        /// Field 2, a varint, so tag 2 &lt;&lt; 3 = 16.
        /// </summary>
        public int point { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerId);
            }
            if (point != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(point);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Both fields start at zero so whichever one is absent from the stream stays zero.
            playerId = 0L;
            point = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        playerId = reader.ReadInt64();
                        break;
                    case 16:
                        point = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            playerId = 0L;
            point = 0;
        }
    }

    /// <summary>
    /// meta信息
    /// </summary>
    public sealed class ChatMetaInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Field 1, length-delimited, tag (1 &lt;&lt; 3) | 2 = 10; only a non-empty value is
        /// written.
        /// </summary>
        public string uniqueID { get; set; } = "";
        public long playerID { get; set; }
        /// <summary>
        /// 大区信息
        /// </summary>
        public SeaAreaFlag seaArea { get; set; }
        /// <summary>
        /// 所在服务器（客户端自行处理）
        /// </summary>
        public int serverID { get; set; }
        /// <summary>
        /// 玩家昵称（客户端自行处理）
        /// </summary>
        public string playerName { get; set; } = "";
        /// <summary>
        /// Field 6, varint, tag 6 &lt;&lt; 3 = 48.
        /// </summary>
        public int customContentValueType { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(uniqueID))
            {
                writer.WriteTag(10);
                writer.WriteString(uniqueID);
            }
            if (playerID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(playerID);
            }
            // The enum goes out as its integer through WriteEnum, and only an integer value of 0
            // is left out.
            if ((int)seaArea != 0)
            {
                writer.WriteTag(24);
                writer.WriteEnum((int)seaArea);
            }
            if (serverID != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(serverID);
            }
            if (!string.IsNullOrEmpty(playerName))
            {
                // Field 5, length-delimited: (5 << 3) | 2 = 42.
                writer.WriteTag(42);
                writer.WriteString(playerName);
            }
            if (customContentValueType != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(customContentValueType);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            uniqueID = "";
            playerID = 0L;
            // When tag 24 is absent, seaArea comes back as SeaAreaFlag.None.
            seaArea = SeaAreaFlag.None;
            serverID = 0;
            playerName = "";
            customContentValueType = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        uniqueID = reader.ReadString();
                        break;
                    case 16:
                        playerID = reader.ReadInt64();
                        break;
                    case 24:
                        // ReadEnum gives an integer that is cast straight to SeaAreaFlag; a C#
                        // enum cast keeps integers that have no named member, so such a value is
                        // stored as it is.
                        seaArea = (SeaAreaFlag)reader.ReadEnum();
                        break;
                    case 32:
                        serverID = reader.ReadInt32();
                        break;
                    case 42:
                        playerName = reader.ReadString();
                        break;
                    case 48:
                        customContentValueType = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField(); break;
                }
            }
        }

        /// <summary>
        /// Restores the same defaults Decode starts from, including SeaAreaFlag.None.
        /// </summary>
        public void Reset()
        {
            uniqueID = "";
            playerID = 0L;
            seaArea = SeaAreaFlag.None;
            serverID = 0;
            playerName = "";
            customContentValueType = 0;
        }
    }


    /// <summary>
    /// 兵种装备类型
    /// </summary>
    [BsonModel]
    public sealed class SoldierEquipData : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 兵种装备等级
        /// </summary>
        public System.Collections.Generic.Dictionary<int, int> equipLevel { get; private set; } = new System.Collections.Generic.Dictionary<int, int>();

        /// <summary>
        /// Each dictionary entry becomes one tag 10 nested message with the key on field 1 (tag 8)
        /// and the value on field 2 (tag 16); entries appear in dictionary enumeration order and an
        /// empty dictionary writes nothing.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            foreach (var kv in equipLevel)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A zero key or value is left out inside its entry. Example: the entry {3: 0} is
                // written as tag 10 holding only tag 8 with 3, and Decode fills the missing value
                // with 0, giving {3: 0} again.
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }
                if (kv.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(kv.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Cleared in place because the dictionary's setter is private.
            equipLevel.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            // Key and value restart at 0 for every entry, so a part left out by
                            // Encode decodes as zero.
                            int kk2 = 0, kvv2 = 0;
                            uint tag2;
                            // The inner loop reads the entry's own fields until ReadTag yields 0
                            // at the end of the entry; unknown inner tags are skipped the same way
                            // as outer ones.
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8:
                                        kk2 = reader.ReadInt32();
                                        break;
                                    case 16:
                                        kvv2 = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField(); break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException if the key is already
                            // present, so two entries with the same key in one stream end Decode
                            // with that exception instead of overwriting.
                            equipLevel.Add(kk2, kvv2);
                            // Closes the entry so the outer loop continues with the next tag 10 or
                            // other field.
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            equipLevel.Clear();
        }
    }

    /// <summary>
    /// 加速额外参数
    /// </summary>
    public sealed class SpeedUpExtraInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 兵种类型
        /// </summary>
        public int soldierType { get; set; }
        /// <summary>
        /// 建筑id
        /// </summary>
        public int buildingID { get; set; }
        /// <summary>
        /// 研究id
        /// </summary>
        public int researchID { get; set; }

        /// <summary>
        /// All three ids are varints on fields 1 to 3 (tags 8, 16, 24); any of them may be zero and
        /// is then left out.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (soldierType != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(soldierType);
            }
            if (buildingID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(buildingID);
            }
            if (researchID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(researchID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Each id starts at zero so whichever of them is missing from the stream reads as
            // zero.
            soldierType = 0;
            buildingID = 0;
            researchID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        soldierType = reader.ReadInt32();
                        break;
                    case 16:
                        buildingID = reader.ReadInt32();
                        break;
                    case 24:
                        researchID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            soldierType = 0;
            buildingID = 0;
            researchID = 0;
        }
    }

    /// <summary>
    /// 添加物品参数
    /// </summary>
    public sealed class AddItemDetailInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 物品品质
        /// </summary>
        public ItemQualityType itemQuality { get; set; }
        /// <summary>
        /// 原因
        /// </summary>
        public string reason { get; set; } = "";
        /// <summary>
        /// 过期时间戳(-1表示不过期)
        /// </summary>
        public long expireTime { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // The quality enum is written as its integer; an integer of 0 is left out.
            if ((int)itemQuality != 0)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)itemQuality);
            }
            if (!string.IsNullOrEmpty(reason))
            {
                writer.WriteTag(18);
                writer.WriteString(reason);
            }
            // An expireTime of -1 is non-zero, so it is written; as a negative int64 varint it
            // takes ten bytes. Only 0 is left out, and 0 reads back as 0, which stays distinct
            // from -1.
            if (expireTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(expireTime);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Decode and Reset start itemQuality at ItemQualityType.White, which is the value left
            // when tag 8 is absent.
            itemQuality = ItemQualityType.White;
            reason = "";
            expireTime = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        itemQuality = (ItemQualityType)reader.ReadEnum();
                        break;
                    case 18:
                        // reason is field 2, length-delimited: (2 << 3) | 2 = 18.
                        reason = reader.ReadString();
                        break;
                    case 24:
                        expireTime = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            itemQuality = ItemQualityType.White;
            reason = "";
            expireTime = 0L;
        }
    }

    /// <summary>
    /// 减少物品参数
    /// </summary>
    public sealed class ReduceItemDetailInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 物品唯一id(-1表示不按照品质扣除)
        /// </summary>
        public long itemID { get; set; }
        /// <summary>
        /// 最低的品质
        /// </summary>
        public ItemQualityType lowItemQuality { get; set; }
        /// <summary>
        /// 锁定的物品不扣除
        /// </summary>
        public bool notUseLockedItem { get; set; }
        /// <summary>
        /// 品质高于lowItemQuality的不扣除
        /// </summary>
        public bool notUseHighQuality { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // A -1 itemID is non-zero, so it is written like any other id; only 0 is left out.
            if (itemID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(itemID);
            }
            if ((int)lowItemQuality != 0)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)lowItemQuality);
            }
            // Booleans are written only when true, as varints on tags 24 and 32; false never
            // reaches the stream and comes back from Decode's reset.
            if (notUseLockedItem)
            {
                writer.WriteTag(24);
                writer.WriteBool(notUseLockedItem);
            }
            if (notUseHighQuality)
            {
                writer.WriteTag(32);
                writer.WriteBool(notUseHighQuality);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            itemID = 0L;
            // Same ItemQualityType.White starting value as AddItemDetailInfo, used when tag 16 is
            // missing.
            lowItemQuality = ItemQualityType.White;
            notUseLockedItem = false;
            notUseHighQuality = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        itemID = reader.ReadInt64();
                        break;
                    case 16:
                        lowItemQuality = (ItemQualityType)reader.ReadEnum();
                        break;
                    case 24:
                        notUseLockedItem = reader.ReadBool();
                        break;
                    case 32:
                        notUseHighQuality = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            itemID = 0L;
            lowItemQuality = ItemQualityType.White;
            notUseLockedItem = false;
            notUseHighQuality = false;
        }
    }

    /// <summary>
    /// 使用物品额外参数
    /// </summary>
    public sealed class UseItemExtraInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 变化的来源
        /// </summary>
        public int numericChangeSourceType { get; set; }

        /// <summary>
        /// One varint field on tag 8, left out when zero.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (numericChangeSourceType != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(numericChangeSourceType);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Starts at zero so an empty stream decodes to zero.
            numericChangeSourceType = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        numericChangeSourceType = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            numericChangeSourceType = 0;
        }
    }

    /// <summary>
    /// Nine fields on numbers 1 to 4 and 6 to 10; no case handles field 5 (tags 40 or 42), so such
    /// a field is skipped during Decode.
    /// </summary>
    public sealed class UnionSummaryUnionInfo : GARBEZO.Google.Protobuf.IMessage
    {
        public string unionName { get; set; } = "";
        public string unionNickName { get; set; } = "";
        public int unionFlag { get; set; }
        public long unionLeaderId { get; set; }
        public long unionID { get; set; }
        public int unionNationFlag { get; set; }
        public int rallyMemberCapacity { get; set; }
        public long unionLeaderCityId { get; set; }
        public long shipId { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(unionName))
            {
                writer.WriteTag(10);
                writer.WriteString(unionName);
            }
            if (!string.IsNullOrEmpty(unionNickName))
            {
                writer.WriteTag(18);
                writer.WriteString(unionNickName);
            }
            if (unionFlag != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(unionFlag);
            }
            if (unionLeaderId != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(unionLeaderId);
            }
            // unionID is field 6, a varint: 6 << 3 = 48.
            if (unionID != 0L)
            {
                writer.WriteTag(48);
                writer.WriteInt64(unionID);
            }
            if (unionNationFlag != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(unionNationFlag);
            }
            if (rallyMemberCapacity != 0)
            {
                writer.WriteTag(64);
                writer.WriteInt32(rallyMemberCapacity);
            }
            if (unionLeaderCityId != 0L)
            {
                writer.WriteTag(72);
                writer.WriteInt64(unionLeaderCityId);
            }
            if (shipId != 0L)
            {
                // shipId is field 10: 10 << 3 = 80.
                writer.WriteTag(80);
                writer.WriteInt64(shipId);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // All nine fields go back to empty or zero first, so absent tags leave defaults rather
            // than earlier values.
            unionName = "";
            unionNickName = "";
            unionFlag = 0;
            unionLeaderId = 0L;
            unionID = 0L;
            unionNationFlag = 0;
            rallyMemberCapacity = 0;
            unionLeaderCityId = 0L;
            shipId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        unionName = reader.ReadString();
                        break;
                    case 18:
                        unionNickName = reader.ReadString();
                        break;
                    case 24:
                        unionFlag = reader.ReadInt32();
                        break;
                    case 32:
                        unionLeaderId = reader.ReadInt64();
                        break;
                    case 48:
                        unionID = reader.ReadInt64();
                        break;
                    case 56:
                        unionNationFlag = reader.ReadInt32();
                        break;
                    case 64:
                        rallyMemberCapacity = reader.ReadInt32();
                        break;
                    case 72:
                        unionLeaderCityId = reader.ReadInt64();
                        break;
                    case 80:
                        shipId = reader.ReadInt64();
                        break;
                    default:
                        // Also covers field 5 and any other number this type has no case for.
                        reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            unionName = "";
            unionNickName = "";
            unionFlag = 0;
            unionLeaderId = 0L;
            unionID = 0L;
            unionNationFlag = 0;
            rallyMemberCapacity = 0;
            unionLeaderCityId = 0L;
            shipId = 0L;
        }
    }

    /// <summary>
    /// 玩家上线，同步一些零碎的信息。
    ///                     MapEntity的同步走AOI，若有需要把字段加入到MapEntity
    /// </summary>
    public sealed class PlayerSyncCityUnitInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Nested message on field 1 (tag 10), null when absent, framed the same way as itemInfo in
        /// ChatShareItemInfo.
        /// </summary>
        public PlayerSummaryUnionInfo unionInfo { get; set; }
        public string playerName { get; set; } = "";
        public int playerLevel { get; set; }
        public long playerPower { get; set; }
        public SeaAreaFlag playerOriginSeaArea { get; set; }
        public SeaAreaFlag playerSeaArea { get; set; }
        public int hospitalLeftCapacity { get; set; }
        public int rallySoldierExtraCapacity { get; set; }
        public string lang { get; set; } = "";
        public int citySkinId { get; set; }
        public long citySkinExpireTime { get; set; }
        public System.Collections.Generic.Dictionary<long, long> defendCityExtraAttrs { get; private set; } = new System.Collections.Generic.Dictionary<long, long>();
        public long invadeScore { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (unionInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (unionInfo != null) unionInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            // playerName is field 3, length-delimited: (3 << 3) | 2 = 26; no case handles field 2,
            // so it is skipped on Decode.
            if (!string.IsNullOrEmpty(playerName))
            {
                writer.WriteTag(26);
                writer.WriteString(playerName);
            }
            if (playerLevel != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(playerLevel);
            }
            if (playerPower != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(playerPower);
            }
            // Origin and current sea areas are fields 6 and 7 (tags 48 and 56), each left out when
            // its integer is 0.
            if ((int)playerOriginSeaArea != 0)
            {
                writer.WriteTag(48);
                writer.WriteEnum((int)playerOriginSeaArea);
            }
            if ((int)playerSeaArea != 0)
            {
                writer.WriteTag(56);
                writer.WriteEnum((int)playerSeaArea);
            }
            if (hospitalLeftCapacity != 0)
            {
                writer.WriteTag(64);
                writer.WriteInt32(hospitalLeftCapacity);
            }
            if (rallySoldierExtraCapacity != 0)
            {
                writer.WriteTag(72);
                writer.WriteInt32(rallySoldierExtraCapacity);
            }
            if (!string.IsNullOrEmpty(lang))
            {
                // lang is field 10, length-delimited: (10 << 3) | 2 = 82.
                writer.WriteTag(82);
                writer.WriteString(lang);
            }
            if (citySkinId != 0)
            {
                writer.WriteTag(88);
                writer.WriteInt32(citySkinId);
            }
            if (citySkinExpireTime != 0L)
            {
                writer.WriteTag(96);
                writer.WriteInt64(citySkinExpireTime);
            }
            // Map on field 13: (13 << 3) | 2 = 106, one nested entry per pair with an int64 key on
            // tag 8 and an int64 value on tag 16; zero keys or values are left out inside the
            // entry.
            foreach (var kv in defendCityExtraAttrs)
            {
                writer.WriteTag(106);
                writer.WriteMessageStart();
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
                }
                if (kv.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(kv.Value);
                }
                writer.WriteMessageEnd();
            }
            // invadeScore is field 14: 14 << 3 = 112, written after the map so tags stay in
            // ascending field order.
            if (invadeScore != 0L)
            {
                writer.WriteTag(112);
                writer.WriteInt64(invadeScore);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Every field is reset first, including clearing the map in place, so nothing from an
            // earlier Decode survives.
            unionInfo = null;
            playerName = "";
            playerLevel = 0;
            playerPower = 0L;
            playerOriginSeaArea = SeaAreaFlag.None;
            playerSeaArea = SeaAreaFlag.None;
            hospitalLeftCapacity = 0;
            rallySoldierExtraCapacity = 0;
            lang = "";
            citySkinId = 0;
            citySkinExpireTime = 0L;
            defendCityExtraAttrs.Clear();
            invadeScore = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // As in ChatShareItemInfo, the PlayerSummaryUnionInfo is created before
                        // ReadMessageStart is checked, so unionInfo is non-null after tag 10 even
                        // when no nested fields are read.
                        unionInfo = new PlayerSummaryUnionInfo();
                        if (reader.ReadMessageStart())
                        {
                            unionInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        playerName = reader.ReadString();
                        break;
                    case 32:
                        playerLevel = reader.ReadInt32();
                        break;
                    case 40:
                        playerPower = reader.ReadInt64();
                        break;
                    case 48:
                        playerOriginSeaArea = (SeaAreaFlag)reader.ReadEnum();
                        break;
                    case 56:
                        playerSeaArea = (SeaAreaFlag)reader.ReadEnum();
                        break;
                    case 64:
                        hospitalLeftCapacity = reader.ReadInt32();
                        break;
                    case 72:
                        rallySoldierExtraCapacity = reader.ReadInt32();
                        break;
                    case 82:
                        lang = reader.ReadString();
                        break;
                    case 88:
                        citySkinId = reader.ReadInt32();
                        break;
                    case 96:
                        citySkinExpireTime = reader.ReadInt64();
                        break;
                    case 106:
                        if (reader.ReadMessageStart())
                        {
                            // Key and value restart at 0 for each entry, so parts left out by
                            // Encode read as zero.
                            long kk2 = 0, kvv2 = 0;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8:
                                        kk2 = reader.ReadInt64();
                                        break;
                                    case 16:
                                        kvv2 = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField(); break;
                                }
                            }
                            // Add throws ArgumentException on a key already present, so a repeated
                            // key in the stream ends Decode instead of replacing the earlier
                            // value.
                            defendCityExtraAttrs.Add(kk2, kvv2);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 112:
                        invadeScore = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField(); break;
                }
            }
        }

        /// <summary>
        /// Mirrors the start of Decode: nulls unionInfo, zeroes scalars, resets both sea areas to
        /// SeaAreaFlag.None and clears the map in place.
        /// </summary>
        public void Reset()
        {
            unionInfo = null;
            playerName = "";
            playerLevel = 0;
            playerPower = 0L;
            playerOriginSeaArea = SeaAreaFlag.None;
            playerSeaArea = SeaAreaFlag.None;
            hospitalLeftCapacity = 0;
            rallySoldierExtraCapacity = 0;
            lang = "";
            citySkinId = 0;
            citySkinExpireTime = 0L;
            defendCityExtraAttrs.Clear();
            invadeScore = 0L;
        }
    }
}
