/*
 * Defines protobuf wire messages for item actions: requests and replies that carry item ids,
 * counts, config ids, target and lock values, plus one notification with a reward list, a reason
 * string and a long-to-long map. Every class has the same three parts. Encode writes each field as
 * a tag and a value and leaves out scalar fields that hold their default. Decode first resets
 * every field to that default, then reads tags until ReadTag returns 0 and skips unknown ones with
 * SkipLastField. Reset restores the same defaults without reading. Because Encode and Decode share
 * these defaults, a field left out by Encode comes back from Decode with its default.
 */
namespace alteria
{
    using System.Collections.Generic;
    using GARBEZO.Google.Protobuf;

    /// <summary>
    /// Reply carrying errCode plus the target type, target id, item id and count as fields 1 to 4.
    /// Tags follow the protobuf rule of field number × 8 + wire type, so 8, 0x10, 0x18 and 0x20 are
    /// fields 1 to 4 as varints.
    /// </summary>
    public sealed class UseItemAck : IResponse
    {
        public int errCode { get; set; }

        public UseItemTargetType useTarget { get; set; }

        public long targetID { get; set; }

        public long itemID { get; set; }

        public int num { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                // 8032 = 1004 × 8 + 0, so errCode is field 1004 as a varint and cannot clash with
                // fields 1 to 4. A zero errCode writes nothing, so a reply with every field at its
                // default encodes to no bytes.
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            // All is the value this message treats as default. It is never written, and Decode
            // starts from All, so leaving it out reads back the same value.
            if (this.useTarget != UseItemTargetType.All)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.useTarget);
            }
            if (this.targetID != 0L)
            {
                writer.WriteTag(0x10);
                writer.WriteInt64(this.targetID);
            }
            if (this.itemID != 0L)
            {
                writer.WriteTag(0x18);
                writer.WriteInt64(this.itemID);
            }
            if (this.num != 0)
            {
                writer.WriteTag(0x20);
                writer.WriteInt32(this.num);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Clearing first means a reused instance keeps no old value for a field missing from
            // the input.
            this.errCode = 0;
            this.useTarget = UseItemTargetType.All;
            this.targetID = 0L;
            this.itemID = 0L;
            this.num = 0;
            uint num;
            // ReadTag returning 0 ends the loop. A tag seen twice overwrites the earlier value, so
            // the last occurrence wins.
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;

                    case 8:
                        // The int from the wire is cast without a range check, so a number with no
                        // matching member becomes an undeclared UseItemTargetType value.
                        this.useTarget = (UseItemTargetType)reader.ReadEnum();
                        break;

                    case 0x10:
                        this.targetID = reader.ReadInt64();
                        break;

                    case 0x18:
                        this.itemID = reader.ReadInt64();
                        break;

                    case 0x20:
                        this.num = reader.ReadInt32();
                        break;

                    default:
                        // Unknown tags are skipped here. This includes a known field number that
                        // arrives with another wire type, such as 0x11, which matches no case.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the same defaults that Decode starts from. If Encode is called right after Reset,
        /// nothing is written.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.useTarget = UseItemTargetType.All;
            this.targetID = 0L;
            this.itemID = 0L;
            this.num = 0;
        }
    }
    /// <summary>
    /// The attribute names CityUseItemAck, declared below. The request carries target type, target
    /// id, item id, count and item config id as fields 1 to 5.
    /// </summary>
    [ResponseType("CityUseItemAck")]
    public sealed class CityUseItemReq : IRequest
    {
        public UseItemTargetType useTarget { get; set; }

        public long targetID { get; set; }

        public long itemID { get; set; }

        public int num { get; set; }

        public int itemCfgID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.useTarget != UseItemTargetType.All)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.useTarget);
            }
            if (this.targetID != 0L)
            {
                writer.WriteTag(0x10);
                writer.WriteInt64(this.targetID);
            }
            if (this.itemID != 0L)
            {
                writer.WriteTag(0x18);
                writer.WriteInt64(this.itemID);
            }
            if (this.num != 0)
            {
                writer.WriteTag(0x20);
                writer.WriteInt32(this.num);
            }
            if (this.itemCfgID != 0)
            {
                // Tag 40 is field 5 as a varint (5 × 8 + 0).
                writer.WriteTag(40);
                writer.WriteInt32(this.itemCfgID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.useTarget = UseItemTargetType.All;
            this.targetID = 0L;
            this.itemID = 0L;
            this.num = 0;
            // itemCfgID is cleared along with the others, so a request without field 5 decodes
            // with itemCfgID 0.
            this.itemCfgID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        this.useTarget = (UseItemTargetType)reader.ReadEnum();
                        break;

                    case 0x10:
                        this.targetID = reader.ReadInt64();
                        break;

                    case 0x18:
                        this.itemID = reader.ReadInt64();
                        break;

                    case 0x20:
                        this.num = reader.ReadInt32();
                        break;

                    case 40:
                        this.itemCfgID = reader.ReadInt32();
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.useTarget = UseItemTargetType.All;
            this.targetID = 0L;
            this.itemID = 0L;
            this.num = 0;
            this.itemCfgID = 0;
        }
    }

    /// <summary>
    /// Reply with errCode, item id, count and config id. Its numbering differs from CityUseItemReq:
    /// here itemID is field 1 (tag 8), num is field 2 and itemCfgID is field 3. Properties with the
    /// same name in the two classes therefore do not share tags.
    /// </summary>
    public sealed class CityUseItemAck : IResponse
    {
        public int errCode { get; set; }

        public long itemID { get; set; }

        public int num { get; set; }

        public int itemCfgID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.itemID != 0L)
            {
                writer.WriteTag(8);
                // Tag 8 holds an int64 item id here, while in CityUseItemReq the same tag holds
                // the useTarget enum.
                writer.WriteInt64(this.itemID);
            }
            if (this.num != 0)
            {
                writer.WriteTag(0x10);
                writer.WriteInt32(this.num);
            }
            if (this.itemCfgID != 0)
            {
                writer.WriteTag(0x18);
                writer.WriteInt32(this.itemCfgID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.itemID = 0L;
            this.num = 0;
            this.itemCfgID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;

                    // Tag 8 reads into itemID as an int64, matching this class's Encode and not
                    // the request's layout.
                    case 8:
                        this.itemID = reader.ReadInt64();
                        break;

                    case 0x10:
                        this.num = reader.ReadInt32();
                        break;

                    case 0x18:
                        this.itemCfgID = reader.ReadInt32();
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.itemID = 0L;
            this.num = 0;
            this.itemCfgID = 0;
        }
    }

    /// <summary>
    /// The attribute names DeleteItemAck. The request carries an item id and a count, and each is
    /// left out when zero.
    /// </summary>
    [ResponseType("DeleteItemAck")]
    public sealed class DeleteItemReq : IRequest
    {
        public long itemID { get; set; }

        public int num { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.itemID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.itemID);
            }
            if (this.num != 0)
            {
                writer.WriteTag(0x10);
                writer.WriteInt32(this.num);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.itemID = 0L;
            this.num = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        this.itemID = reader.ReadInt64();
                        break;

                    case 0x10:
                        // A zero count is never written, so an absent field 2 and an explicit 0
                        // decode the same way.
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
            this.itemID = 0L;
            this.num = 0;
        }
    }

    /// <summary>
    /// Carries only errCode. The same tag 8032 (field 1004, varint) is used by every reply in this
    /// file.
    /// </summary>
    public sealed class DeleteItemAck : IResponse
    {
        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                // Any tag other than 8032 is skipped. If 8032 appears more than once, the last
                // value wins.
                if (num != 8032)
                {
                    reader.SkipLastField();
                    continue;
                }
                this.errCode = reader.ReadInt32();
            }
        }

        public void Reset()
        {
            this.errCode = 0;
        }
    }

    /// <summary>
    /// Notification with three fields: a repeated EndowItemData list (field 1, tag 10), a reason
    /// string (field 2, tag 0x12) and a long-to-long map (field 3, tag 0x1a). The map is written
    /// one nested key/value entry per pair.
    /// </summary>
    public sealed class EndowRewardNtf : IMessage
    {
        /// <summary>
        /// The setter is private and never called after initialization, so the list instance lasts
        /// as long as the message. Decode and Reset empty it in place.
        /// </summary>
        public List<EndowItemData> items { get; private set; } = new List<EndowItemData>();

        public string reason { get; set; } = "";

        public Dictionary<long, long> overflow { get; private set; } = new Dictionary<long, long>();

        public void Encode(CodedOutputStream writer)
        {
            // Each element gets its own tag 10 and a nested frame. A null element still writes an
            // empty frame, which Decode reads back as a fresh EndowItemData rather than null.
            foreach (EndowItemData item in this.items)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // A null or empty reason is left out. Decode then yields the empty default, not null.
            if (!string.IsNullOrEmpty(this.reason))
            {
                writer.WriteTag(0x12);
                writer.WriteString(this.reason);
            }
            // Dictionary enumeration order is not guaranteed, so map entries may be written in any
            // order; Decode does not depend on that order.
            foreach (KeyValuePair<long, long> kv in this.overflow)
            {
                writer.WriteTag(0x1a);
                writer.WriteMessageStart();
                // Inside an entry the key is field 1 and the value is field 2, and each is omitted
                // when zero. For example, the pair {0, 5} writes only tag 0x10 and the value 5.
                if (kv.Key != 0L)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
                }
                if (kv.Value != 0L)
                {
                    writer.WriteTag(0x10);
                    writer.WriteInt64(kv.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.items.Clear();
            this.reason = "";
            this.overflow.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10:
                        {
                            EndowItemData data = null;
                            data = new EndowItemData();
                            // The element is added even when ReadMessageStart returns false, which
                            // leaves a default EndowItemData in the list.
                            if (reader.ReadMessageStart())
                            {
                                data.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            this.items.Add(data);
                            break;
                        }
                    case 0x12:
                        this.reason = reader.ReadString();
                        break;

                    case 0x1a:
                        if (reader.ReadMessageStart())
                        {
                            // Key and value start at 0, so a zero left out by Encode reads back as
                            // zero.
                            long num2 = 0L;
                            long num3 = 0L;
                            uint num4;
                            // This inner loop reads only the entry's own tags and stops when
                            // ReadTag returns 0, which ends this entry.
                            while ((num4 = reader.ReadTag()) != 0)
                            {
                                switch (num4)
                                {
                                    case 8:
                                        num2 = reader.ReadInt64();
                                        break;

                                    case 0x10:
                                        num3 = reader.ReadInt64();
                                        break;

                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException if the same key arrives
                            // twice in one message.
                            this.overflow.Add(num2, num3);
                            reader.ReadMessageEnd(false);
                        }
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Empties both collections in place and restores the empty reason, the same starting state
        /// Decode uses.
        /// </summary>
        public void Reset()
        {
            this.items.Clear();
            this.reason = "";
            this.overflow.Clear();
        }
    }
    /// <summary>
    /// The attribute names FastBuyItemAck. The request carries a config id and a count as fields 1
    /// and 2, and each is left out when zero.
    /// </summary>
    [ResponseType("FastBuyItemAck")]
    public sealed class FastBuyItemReq : IRequest
    {
        public int cfgID { get; set; }

        public int num { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.cfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.cfgID);
            }
            if (this.num != 0)
            {
                writer.WriteTag(0x10);
                writer.WriteInt32(this.num);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.cfgID = 0;
            this.num = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        this.cfgID = reader.ReadInt32();
                        break;

                    case 0x10:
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
            this.cfgID = 0;
            this.num = 0;
        }
    }

    /// <summary>
    /// Reply echoing cfgID and num along with errCode. Its field numbers match FastBuyItemReq, so
    /// cfgID and num use the same tags in both directions.
    /// </summary>
    public sealed class FastBuyItemAck : IResponse
    {
        public int errCode { get; set; }

        public int cfgID { get; set; }

        public int num { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.cfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.cfgID);
            }
            if (this.num != 0)
            {
                writer.WriteTag(0x10);
                writer.WriteInt32(this.num);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.cfgID = 0;
            this.num = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        this.cfgID = reader.ReadInt32();
                        break;

                    case 0x10:
                        this.num = reader.ReadInt32();
                        break;

                    default:
                        // Tag 8032 is handled in the default branch instead of as its own case.
                        // The result is the same: errCode is read, and any other unmatched tag is
                        // skipped.
                        if (num == 8032)
                        {
                            this.errCode = reader.ReadInt32();
                        }
                        else
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.cfgID = 0;
            this.num = 0;
        }
    }
    /// <summary>
    /// The attribute names SetItemUnlockAck. The request sends an item id and a locked flag as
    /// fields 1 and 2.
    /// </summary>
    [ResponseType("SetItemUnlockAck")]
    public sealed class SetItemUnlockReq : IRequest
    {
        public long itemID { get; set; }

        public bool locked { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.itemID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.itemID);
            }
            // Only true is written. False is the default Decode starts from, so a missing field 2
            // means false.
            if (this.locked)
            {
                writer.WriteTag(0x10);
                writer.WriteBool(this.locked);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.itemID = 0L;
            this.locked = false;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        this.itemID = reader.ReadInt64();
                        break;

                    case 0x10:
                        this.locked = reader.ReadBool();
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.itemID = 0L;
            this.locked = false;
        }
    }

    /// <summary>
    /// Reply echoing itemID and locked, with the request's tag layout plus errCode under 8032.
    /// </summary>
    public sealed class SetItemUnlockAck : IResponse
    {
        public int errCode { get; set; }

        public long itemID { get; set; }

        public bool locked { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.itemID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.itemID);
            }
            if (this.locked)
            {
                writer.WriteTag(0x10);
                writer.WriteBool(this.locked);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.itemID = 0L;
            this.locked = false;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        this.itemID = reader.ReadInt64();
                        break;

                    case 0x10:
                        this.locked = reader.ReadBool();
                        break;

                    default:
                        // Same default-branch handling of 8032 as in FastBuyItemAck. Tags that are
                        // neither 8, 0x10 nor 8032 are skipped.
                        if (num == 8032)
                        {
                            this.errCode = reader.ReadInt32();
                        }
                        else
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.itemID = 0L;
            this.locked = false;
        }
    }
    /// <summary>
    /// The attribute names UpgradeItemQualityAck. The request sends itemID and costItemID as int64
    /// fields 1 and 2.
    /// </summary>
    [ResponseType("UpgradeItemQualityAck")]
    public sealed class UpgradeItemQualityReq : IRequest
    {
        public long itemID { get; set; }

        public long costItemID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.itemID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.itemID);
            }
            if (this.costItemID != 0L)
            {
                writer.WriteTag(0x10);
                writer.WriteInt64(this.costItemID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.itemID = 0L;
            this.costItemID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        this.itemID = reader.ReadInt64();
                        break;

                    case 0x10:
                        this.costItemID = reader.ReadInt64();
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.itemID = 0L;
            this.costItemID = 0L;
        }
    }

    /// <summary>
    /// Reply carrying itemIDBefore and itemIDAfter as fields 1 and 2, plus errCode. Either id is
    /// omitted when zero and decodes back as zero.
    /// </summary>
    public sealed class UpgradeItemQualityAck : IResponse
    {
        public int errCode { get; set; }

        public long itemIDBefore { get; set; }

        public long itemIDAfter { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.itemIDBefore != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.itemIDBefore);
            }
            if (this.itemIDAfter != 0L)
            {
                writer.WriteTag(0x10);
                writer.WriteInt64(this.itemIDAfter);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.itemIDBefore = 0L;
            this.itemIDAfter = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        this.itemIDBefore = reader.ReadInt64();
                        break;

                    case 0x10:
                        this.itemIDAfter = reader.ReadInt64();
                        break;

                    default:
                        // errCode is reached through the default branch, as in the other replies
                        // in this file that use this pattern.
                        if (num == 8032)
                        {
                            this.errCode = reader.ReadInt32();
                        }
                        else
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.itemIDBefore = 0L;
            this.itemIDAfter = 0L;
        }
    }
}
