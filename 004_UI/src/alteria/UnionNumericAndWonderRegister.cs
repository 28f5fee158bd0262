/*
 * Protobuf wire-format encoders and decoders for a set of union messages: an online-registration
 * ack carrying the player's union state, notifications that update, remove or push numeric-source
 * data, and a wonder-registration request. Each class has an Encode method that writes only
 * non-default fields, a Decode method that first clears the instance and then dispatches on tag
 * values, and a Reset that restores the same defaults. Maps go on the wire as repeated entry
 * messages with the key in field 1 and the value in field 2. Integer lists go as one packed
 * length-delimited block. Nested message types supply their own Encode and Decode, which these
 * methods call between WriteMessageStart/WriteMessageEnd or ReadMessageStart/ReadMessageEnd.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
#region Requests

/// <summary>
/// Holds the union state sent to a player on online registration. Collection properties have
/// private setters, so each instance owns its lists and dictionaries for its whole life. Decode and
/// Reset clear them in place rather than replacing them, so outside references to a collection see
/// the new contents.
/// </summary>
public sealed class UnionPlayerOnlineRegisterAck : GARBEZO.Google.Protobuf.IResponse
{
    /// <summary>
    /// Field 1004, far above the other field numbers; Encode writes it first, and it is omitted
    /// when 0, which Decode restores as the default.
    /// </summary>
    public int errCode { get; set; } = 0;
    public PlayerSummaryUnionInfo unionInfo { get; set; } = null;
    public List<UnionActivityItemInfo> activityInfos { get; private set; } = new List<UnionActivityItemInfo>();
    /// <summary>
    /// String-keyed map sent as field 4; an entry with a null value is sent without field 2 and
    /// decodes back to a null value.
    /// </summary>
    public Dictionary<string, UnionNumericData> unionNumericData { get; private set; } = new Dictionary<string, UnionNumericData>();
    /// <summary>
    /// Sent packed as field 8; the whole list shares one tag and one length prefix.
    /// </summary>
    public List<long> signUpWonderIds { get; private set; } = new List<long>();
    public int canJoinRallyCount { get; set; } = 0;
    /// <summary>
    /// Int-to-int map at field 10, written in the same entry shape as the other maps.
    /// </summary>
    public Dictionary<int, int> updateGiftCounts { get; private set; } = new Dictionary<int, int>();
    public UnionPlayerGiftChestInfo giftChestInfo { get; set; } = null;
    public int todayMaxPriceRate { get; set; } = 0;
    public bool unlockedTrap { get; set; } = false;
    public long trapID { get; set; } = 0L;
    public long trapBattleStartTime { get; set; } = 0L;
    public long totalTrapDamage { get; set; } = 0L;
    public long playerTrapDamage { get; set; } = 0L;
    public UnionTrapInfo trapInfo { get; set; } = null;
    public Dictionary<int, WorldTrendStageItem> unionWorldTrendStageData { get; private set; } = new Dictionary<int, WorldTrendStageItem>();
    public Dictionary<long, MapMarkData> mapMarkDatas { get; private set; } = new Dictionary<long, MapMarkData>();
    public ImpeachInfo impeachInfo { get; set; } = null;
    public Dictionary<int, long> unionResInfo { get; private set; } = new Dictionary<int, long>();
    public Dictionary<int, int> unlockedTechLevels { get; private set; } = new Dictionary<int, int>();
    public UnionTechResearchingInfo researchingInfo { get; set; } = null;
    public int totalTechScore { get; set; } = 0;
    public int unlockSoldierLevel { get; set; } = 0;
    public List<int> donateItemIDs { get; private set; } = new List<int>();
    public UnionShipItemData shipData { get; set; } = null;
    public List<int> showRedTips { get; private set; } = new List<int>();
    public long lastBeInviteTeleportID { get; set; } = 0L;
    public long lastInviteTelePortPlayerID { get; set; } = 0L;
    public UnionReserveInfo reserveInfo { get; set; } = null;
    public UnionExpdInfo expdInfo { get; set; } = null;
    public int gvgStarCount { get; set; } = 0;
    public Dictionary<int, int> skillLevels { get; private set; } = new Dictionary<int, int>();
    public Dictionary<int, SkillTriggerData> skillTriggerDatas { get; private set; } = new Dictionary<int, SkillTriggerData>();
    public UnionPlayerOnlineRegisterAck() { }
    /// <summary>
    /// Writes errCode first, then the remaining fields in ascending number order. Zero, false and
    /// null scalars and messages are skipped, and Decode resets every field before reading, so an
    /// omitted field comes back as its default.
    /// </summary>
    public void Encode(CodedOutputStream writer)
    {
        // Tag 1004 with wire type 0 is the varint 8032, which takes two bytes on the wire.
        if(errCode != 0)
        {
            writer.WriteTag(1004, ProtoFormat.VARINT);
            writer.WriteInt32(errCode);
        }
        //unionInfo != null
        if (unionInfo != null)
        {
            // WriteMessageStart and WriteMessageEnd bracket the nested Encode, giving field 1 the
            // length-delimited framing its wire type declares.
            writer.WriteTag(1, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            {
                unionInfo.Encode(writer);
            }
            writer.WriteMessageEnd();
        }
        // A null list item still produces a tag and an empty nested message. Decode turns it into
        // a new empty UnionActivityItemInfo, not a null, so nulls do not round-trip.
        foreach(var item in activityInfos)
        {
            writer.WriteTag(2, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            if(item != null)
            {
                item.Encode(writer);
            }
            writer.WriteMessageEnd();
        }
        // Each map entry becomes its own field-4 message. An empty-string key is left out, and the
        // decoder's default "" brings it back.
        foreach(var kv in unionNumericData)
        {
            writer.WriteTag(4, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            if(kv.Key != "")
            {
                writer.WriteTag(1, ProtoFormat.LENGTH_DELIMITED);
                writer.WriteString(kv.Key);
            }
            // A null value writes no field 2, so the decoder's local stays null and the entry is
            // added with a null value.
            if(kv.Value != null)
            {
                writer.WriteTag(2, ProtoFormat.LENGTH_DELIMITED);
                writer.WriteMessageStart();
                if(kv.Value != null)
                {
                    kv.Value.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            writer.WriteMessageEnd();
        }
        // The packed block is written even when the list is empty, producing field 8 with a
        // zero-length body. For [5, 7] the body is the two one-byte varints 5 and 7 with no
        // per-item tags.
        writer.WriteTag(8, ProtoFormat.LENGTH_DELIMITED);
        writer.WriteMessageStart();
        foreach(var item in signUpWonderIds)
        {
            writer.WriteInt64(item);
        }
        writer.WriteMessageEnd();
        if(canJoinRallyCount != 0)
        {
            writer.WriteTag(9, ProtoFormat.VARINT);
            writer.WriteInt32(canJoinRallyCount);
        }
        // Zero keys and values are dropped inside the entry. {3: 0} is written as an entry holding
        // only field 1 (tag 8, value 3), and Decode's default of 0 for the value rebuilds {3: 0}.
        foreach(var kv in updateGiftCounts)
        {
            writer.WriteTag(10, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            if(kv.Key != 0)
            {
                writer.WriteTag(1, ProtoFormat.VARINT);
                writer.WriteInt32(kv.Key);
            }
            if(kv.Value != 0)
            {
                writer.WriteTag(2, ProtoFormat.VARINT);
                writer.WriteInt32(kv.Value);
            }
            writer.WriteMessageEnd();
        }
        //giftChestInfo != null
        if (giftChestInfo != null)
        {
            writer.WriteTag(11, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            {
                giftChestInfo.Encode(writer);
            }
            writer.WriteMessageEnd();
        }
        if(todayMaxPriceRate != 0)
        {
            writer.WriteTag(12, ProtoFormat.VARINT);
            writer.WriteInt32(todayMaxPriceRate);
        }
        // Only true is written, as a varint 1 under tag 104.
        if(unlockedTrap != false)
        {
            writer.WriteTag(13, ProtoFormat.VARINT);
            writer.WriteBool(unlockedTrap);
        }
        if(trapID != 0L)
        {
            writer.WriteTag(14, ProtoFormat.VARINT);
            writer.WriteInt64(trapID);
        }
        if(trapBattleStartTime != 0L)
        {
            writer.WriteTag(15, ProtoFormat.VARINT);
            writer.WriteInt64(trapBattleStartTime);
        }
        if(totalTrapDamage != 0L)
        {
            writer.WriteTag(16, ProtoFormat.VARINT);
            writer.WriteInt64(totalTrapDamage);
        }

        if(playerTrapDamage != 0L)
        {
            writer.WriteTag(17, ProtoFormat.VARINT);
            writer.WriteInt64(playerTrapDamage);
        }
        //trapInfo != null
        if (trapInfo != null)
        {
            writer.WriteTag(18, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            {
                trapInfo.Encode(writer);
            }
            writer.WriteMessageEnd();
        }
        // Int-keyed map of message values at field 19, encoded like unionNumericData but with a
        // varint key.
        foreach(var kv in unionWorldTrendStageData)
        {
            writer.WriteTag(19, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            if(kv.Key != 0)
            {
                writer.WriteTag(1, ProtoFormat.VARINT);
                writer.WriteInt32(kv.Key);
            }
            if(kv.Value != null)
            {
                writer.WriteTag(2, ProtoFormat.LENGTH_DELIMITED);
                writer.WriteMessageStart();
                if(kv.Value != null)
                {
                    kv.Value.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            writer.WriteMessageEnd();
        }
        // The map key is a long, so field 1 of the entry is written with WriteInt64.
        foreach(var kv in mapMarkDatas)
        {
            writer.WriteTag(20, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            if(kv.Key != 0L)
            {
                writer.WriteTag(1, ProtoFormat.VARINT);
                writer.WriteInt64(kv.Key);
            }
            if(kv.Value != null)
            {
                writer.WriteTag(2, ProtoFormat.LENGTH_DELIMITED);
                writer.WriteMessageStart();
                if(kv.Value != null)
                {
                    kv.Value.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            writer.WriteMessageEnd();
        }
        //impeachInfo != null
        if (impeachInfo != null)
        {
            writer.WriteTag(21, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            {
                impeachInfo.Encode(writer);
            }
            writer.WriteMessageEnd();
        }
        // Int-to-long map at field 22. Both key and value are varints and are each skipped when
        // zero.
        foreach(var kv in unionResInfo)
        {
            writer.WriteTag(22, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            if(kv.Key != 0)
            {
                writer.WriteTag(1, ProtoFormat.VARINT);
                writer.WriteInt32(kv.Key);
            }
            if(kv.Value != 0L)
            {
                writer.WriteTag(2, ProtoFormat.VARINT);
                writer.WriteInt64(kv.Value);
            }
            writer.WriteMessageEnd();
        }
        foreach(var kv in unlockedTechLevels)
        {
            writer.WriteTag(23, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            if(kv.Key != 0)
            {
                writer.WriteTag(1, ProtoFormat.VARINT);
                writer.WriteInt32(kv.Key);
            }
            if(kv.Value != 0)
            {
                writer.WriteTag(2, ProtoFormat.VARINT);
                writer.WriteInt32(kv.Value);
            }
            writer.WriteMessageEnd();
        }
        //researchingInfo != null
        if (researchingInfo != null)
        {
            writer.WriteTag(24, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            {
                researchingInfo.Encode(writer);
            }
            writer.WriteMessageEnd();
        }
        if(totalTechScore != 0)
        {
            writer.WriteTag(25, ProtoFormat.VARINT);
            writer.WriteInt32(totalTechScore);
        }
        if(unlockSoldierLevel != 0)
        {
            writer.WriteTag(26, ProtoFormat.VARINT);
            writer.WriteInt32(unlockSoldierLevel);
        }
        // Packed int list at field 27, always written even when empty.
        writer.WriteTag(27, ProtoFormat.LENGTH_DELIMITED);
        writer.WriteMessageStart();
        foreach(var item in donateItemIDs)
        {
            writer.WriteInt32(item);
        }
        writer.WriteMessageEnd();
        //shipData != null
        if (shipData != null)
        {
            writer.WriteTag(28, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            {
                shipData.Encode(writer);
            }
            writer.WriteMessageEnd();
        }
        // Packed like donateItemIDs, at field 29.
        writer.WriteTag(29, ProtoFormat.LENGTH_DELIMITED);
        writer.WriteMessageStart();
        foreach(var item in showRedTips)
        {
            writer.WriteInt32(item);
        }
        writer.WriteMessageEnd();
        if(lastBeInviteTeleportID != 0L)
        {
            writer.WriteTag(30, ProtoFormat.VARINT);
            writer.WriteInt64(lastBeInviteTeleportID);
        }
        if(lastInviteTelePortPlayerID != 0L)
        {
            writer.WriteTag(31, ProtoFormat.VARINT);
            writer.WriteInt64(lastInviteTelePortPlayerID);
        }
        //reserveInfo != null
        if (reserveInfo != null)
        {
            writer.WriteTag(32, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            {
                reserveInfo.Encode(writer);
            }
            writer.WriteMessageEnd();
        }
        //expdInfo != null
        if (expdInfo != null)
        {
            writer.WriteTag(33, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            {
                expdInfo.Encode(writer);
            }
            writer.WriteMessageEnd();
        }
        if(gvgStarCount != 0)
        {
            writer.WriteTag(34, ProtoFormat.VARINT);
            writer.WriteInt32(gvgStarCount);
        }
        // Int-to-int map at field 35, in the same shape as updateGiftCounts.
        foreach(var kv in skillLevels)
        {
            writer.WriteTag(35, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            if(kv.Key != 0)
            {
                writer.WriteTag(1, ProtoFormat.VARINT);
                writer.WriteInt32(kv.Key);
            }
            if(kv.Value != 0)
            {
                writer.WriteTag(2, ProtoFormat.VARINT);
                writer.WriteInt32(kv.Value);
            }
            writer.WriteMessageEnd();
        }
        // Int-keyed map of SkillTriggerData at field 36, with the same null-value handling as the
        // other message-valued maps.
        foreach(var kv in skillTriggerDatas)
        {
            writer.WriteTag(36, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            if(kv.Key != 0)
            {
                writer.WriteTag(1, ProtoFormat.VARINT);
                writer.WriteInt32(kv.Key);
            }
            if(kv.Value != null)
            {
                writer.WriteTag(2, ProtoFormat.LENGTH_DELIMITED);
                writer.WriteMessageStart();
                if(kv.Value != null)
                {
                    kv.Value.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            writer.WriteMessageEnd();
        }
    }
    /// <summary>
    /// Clears the whole instance, then reads tags until ReadTag returns 0 and dispatches on the
    /// full tag value. Repeated and map fields accumulate across occurrences. A scalar or message
    /// field that appears twice keeps the last value read.
    /// </summary>
    public void Decode(CodedInputStream reader)
    {
        // These resets match Reset exactly, so decoding into a reused instance leaves nothing from
        // the previous message.
        errCode = 0;
        unionInfo = null;
        activityInfos.Clear();
        unionNumericData.Clear();
        signUpWonderIds.Clear();
        canJoinRallyCount = 0;
        updateGiftCounts.Clear();
        giftChestInfo = null;
        todayMaxPriceRate = 0;
        unlockedTrap = false;
        trapID = 0L;
        trapBattleStartTime = 0L;
        totalTrapDamage = 0L;
        playerTrapDamage = 0L;
        trapInfo = null;
        unionWorldTrendStageData.Clear();
        mapMarkDatas.Clear();
        impeachInfo = null;
        unionResInfo.Clear();
        unlockedTechLevels.Clear();
        researchingInfo = null;
        totalTechScore = 0;
        unlockSoldierLevel = 0;
        donateItemIDs.Clear();
        shipData = null;
        showRedTips.Clear();
        lastBeInviteTeleportID = 0L;
        lastInviteTelePortPlayerID = 0L;
        reserveInfo = null;
        expdInfo = null;
        gvgStarCount = 0;
        skillLevels.Clear();
        skillTriggerDatas.Clear();

        uint tag;
        // Each case value is the field number shifted left three bits, OR'd with the wire type;
        // for example, field 18 as a length-delimited message is 18 << 3 | 2 = 146.
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                // 1004 << 3 | 0 = 8032; errCode is matched only with varint wire type.
                case 8032://1004 << 3 | 0
                    errCode = reader.ReadInt32();
                    break;
                case 10://1 << 3 | 2
                    // The instance is assigned before ReadMessageStart is checked, so once tag 10
                    // is seen unionInfo is non-null even if the body is not decoded.
                    unionInfo = new PlayerSummaryUnionInfo();
                    if(reader.ReadMessageStart())
                    {
                        unionInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 18://2 << 3 | 2
                    // The new item is added to the list whether or not ReadMessageStart returned
                    // true.
                    UnionActivityItemInfo itemActivityInfos = null;
                    itemActivityInfos = new UnionActivityItemInfo();
                    if(reader.ReadMessageStart())
                    {
                        itemActivityInfos.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    activityInfos.Add(itemActivityInfos);
                    break;
                case 34://4 << 3 | 2
                    // Decodes one map entry from its own nested block. The key and value start at
                    // their defaults and are overwritten only by fields 1 and 2; other fields
                    // inside the entry are skipped.
                    if(reader.ReadMessageStart())
                    {
                        var localKeyunionNumericData = "";
                        UnionNumericData localValunionNumericData = null;
                        uint tag2;
                        // This inner loop ends when ReadTag returns 0, which happens at the end of
                        // the entry block rather than at the end of the outer message.
                        while ((tag2 = reader.ReadTag()) != 0)
                        {
                            switch (tag2)
                            {
                                case 10://1 << 3 | 2
                                    localKeyunionNumericData = reader.ReadString();
                                    break;
                                case 18://2 << 3 | 2
                                    
                                    localValunionNumericData = new UnionNumericData();
                                    if(reader.ReadMessageStart())
                                    {
                                        localValunionNumericData.Decode(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Dictionary.Add throws ArgumentException if the same key arrives in two
                        // entries. An entry without field 1 is stored under the key "".
                        unionNumericData.Add(localKeyunionNumericData, localValunionNumericData);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 66://8 << 3 | 2
                    if(reader.ReadMessageStart())
                    {
                        // A packed block has no inner tags, so values are read until the reader
                        // reports ReachedLimit at the end of the block.
                        while (!reader.ReachedLimit)
                        {
                            long value = reader.ReadInt64();
                            signUpWonderIds.Add(value);
                        }
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 72://9 << 3 | 0
                    canJoinRallyCount = reader.ReadInt32();
                    break;
                case 82://10 << 3 | 2
                    if(reader.ReadMessageStart())
                    {
                        // Both locals default to 0, so an entry that carries only a key maps that
                        // key to 0.
                        int localKeyupdateGiftCounts = 0;
                        int localValupdateGiftCounts = 0;
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0)
                        {
                            switch (tag2)
                            {
                                case 8://1 << 3 | 0
                                    localKeyupdateGiftCounts = reader.ReadInt32();
                                    break;
                                case 16://2 << 3 | 0
                                    localValupdateGiftCounts = reader.ReadInt32();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // As with the other maps, a repeated key makes Add throw instead of
                        // overwriting.
                        updateGiftCounts.Add(localKeyupdateGiftCounts, localValupdateGiftCounts);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 90://11 << 3 | 2
                    // Created before the body check, like unionInfo, so a tag-90 field always
                    // leaves giftChestInfo non-null.
                    giftChestInfo = new UnionPlayerGiftChestInfo();
                    if(reader.ReadMessageStart())
                    {
                        giftChestInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 96://12 << 3 | 0
                    todayMaxPriceRate = reader.ReadInt32();
                    break;
                case 104://13 << 3 | 0
                    unlockedTrap = reader.ReadBool();
                    break;
                case 112://14 << 3 | 0
                    trapID = reader.ReadInt64();
                    break;
                case 120://15 << 3 | 0
                    trapBattleStartTime = reader.ReadInt64();
                    break;
                case 128://16 << 3 | 0
                    totalTrapDamage = reader.ReadInt64();
                    break;
                case 136://17 << 3 | 0
                    playerTrapDamage = reader.ReadInt64();
                    break;
                // 18 << 3 | 2 = 146.
                case 146://18 << 3 | 2
                    trapInfo = new UnionTrapInfo();
                    if(reader.ReadMessageStart())
                    {
                        trapInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 154://19 << 3 | 2
                    if(reader.ReadMessageStart())
                    {
                        // The entry key is an int read as varint field 1 (tag 8); the value
                        // arrives under tag 18 as a nested WorldTrendStageItem.
                        var localKeyunionWorldTrendStageData = 0;
                        WorldTrendStageItem localValunionWorldTrendStageData = null;
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0)
                        {
                            switch (tag2)
                            {
                                case 8://1 << 3 | 0
                                    localKeyunionWorldTrendStageData = reader.ReadInt32();
                                    break;
                                case 18://2 << 3 | 2
                                    
                                    localValunionWorldTrendStageData = new WorldTrendStageItem();
                                    if(reader.ReadMessageStart())
                                    {
                                        localValunionWorldTrendStageData.Decode(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        unionWorldTrendStageData.Add(localKeyunionWorldTrendStageData, localValunionWorldTrendStageData);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 162://20 << 3 | 2
                    if(reader.ReadMessageStart())
                    {
                        // The long key defaults to 0L, so an entry without field 1 lands under key
                        // 0.
                        long localKeymapMarkDatas = 0L;
                        MapMarkData localValmapMarkDatas = null;
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0)
                        {
                            switch (tag2)
                            {
                                case 8://1 << 3 | 0
                                    localKeymapMarkDatas = reader.ReadInt64();
                                    break;
                                case 18://2 << 3 | 2
                                    
                                    localValmapMarkDatas = new MapMarkData();
                                    if(reader.ReadMessageStart())
                                    {
                                        localValmapMarkDatas.Decode(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        mapMarkDatas.Add(localKeymapMarkDatas, localValmapMarkDatas);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 170://21 << 3 | 2
                    impeachInfo = new ImpeachInfo();
                    if(reader.ReadMessageStart())
                    {
                        impeachInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 178://22 << 3 | 2
                    if(reader.ReadMessageStart())
                    {
                        // Key and value are both varints here (tags 8 and 16), so there is no
                        // nested message inside the entry.
                        int localKeyunionResInfo = 0;
                        long localValunionResInfo = 0L;
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0)
                        {
                            switch (tag2)
                            {
                                case 8://1 << 3 | 0
                                    localKeyunionResInfo = reader.ReadInt32();
                                    break;
                                case 16://2 << 3 | 0
                                    localValunionResInfo = reader.ReadInt64();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        unionResInfo.Add(localKeyunionResInfo, localValunionResInfo);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 186://23 << 3 | 2
                    if(reader.ReadMessageStart())
                    {
                        int localKeyunlockedTechLevels = 0;
                        int localValunlockedTechLevels = 0;
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0)
                        {
                            switch (tag2)
                            {
                                case 8://1 << 3 | 0
                                    localKeyunlockedTechLevels = reader.ReadInt32();
                                    break;
                                case 16://2 << 3 | 0
                                    localValunlockedTechLevels = reader.ReadInt32();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        unlockedTechLevels.Add(localKeyunlockedTechLevels, localValunlockedTechLevels);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 194://24 << 3 | 2
                    researchingInfo = new UnionTechResearchingInfo();
                    if(reader.ReadMessageStart())
                    {
                        researchingInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 200://25 << 3 | 0
                    totalTechScore = reader.ReadInt32();
                    break;
                case 208://26 << 3 | 0
                    unlockSoldierLevel = reader.ReadInt32();
                    break;
                // Packed ints for field 27, read until ReachedLimit just like signUpWonderIds.
                case 218://27 << 3 | 2
                    if(reader.ReadMessageStart())
                    {
                        while (!reader.ReachedLimit)
                        {
                            int value = reader.ReadInt32();
                            donateItemIDs.Add(value);
                        }
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 226://28 << 3 | 2
                    shipData = new UnionShipItemData();
                    if(reader.ReadMessageStart())
                    {
                        shipData.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 234://29 << 3 | 2
                    if(reader.ReadMessageStart())
                    {
                        while (!reader.ReachedLimit)
                        {
                            int value = reader.ReadInt32();
                            showRedTips.Add(value);
                        }
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 240://30 << 3 | 0
                    lastBeInviteTeleportID = reader.ReadInt64();
                    break;
                case 248://31 << 3 | 0
                    lastInviteTelePortPlayerID = reader.ReadInt64();
                    break;
                // Field numbers from 32 upward need a two-byte tag; 32 << 3 | 2 = 258.
                case 258://32 << 3 | 2
                    reserveInfo = new UnionReserveInfo();
                    if(reader.ReadMessageStart())
                    {
                        reserveInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 266://33 << 3 | 2
                    expdInfo = new UnionExpdInfo();
                    if(reader.ReadMessageStart())
                    {
                        expdInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 272://34 << 3 | 0
                    gvgStarCount = reader.ReadInt32();
                    break;
                // Int-to-int entries for field 35, decoded the same way as updateGiftCounts.
                case 282://35 << 3 | 2
                    if(reader.ReadMessageStart())
                    {
                        int localKeyskillLevels = 0;
                        int localValskillLevels = 0;
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0)
                        {
                            switch (tag2)
                            {
                                case 8://1 << 3 | 0
                                    localKeyskillLevels = reader.ReadInt32();
                                    break;
                                case 16://2 << 3 | 0
                                    localValskillLevels = reader.ReadInt32();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        skillLevels.Add(localKeyskillLevels, localValskillLevels);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                // Entries for field 36. A missing field 2 leaves the value null in
                // skillTriggerDatas.
                case 290://36 << 3 | 2
                    if(reader.ReadMessageStart())
                    {
                        int localKeyskillTriggerDatas = 0;
                        SkillTriggerData localValskillTriggerDatas = null;
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0)
                        {
                            switch (tag2)
                            {
                                case 8://1 << 3 | 0
                                    localKeyskillTriggerDatas = reader.ReadInt32();
                                    break;
                                case 18://2 << 3 | 2
                                    
                                    localValskillTriggerDatas = new SkillTriggerData();
                                    if(reader.ReadMessageStart())
                                    {
                                        localValskillTriggerDatas.Decode(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        skillTriggerDatas.Add(localKeyskillTriggerDatas, localValskillTriggerDatas);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                default:
                    // Tags that no case matches, including field numbers this class does not
                    // define and known numbers arriving with a different wire type, are skipped
                    // rather than failing the decode.
                    reader.SkipLastField();
                    break;
            }
        }
    }
    /// <summary>
    /// Restores the same defaults that Decode sets before reading. The collection instances are
    /// kept and only emptied.
    /// </summary>
    public void Reset()
    {
        errCode = 0;
        unionInfo = null;
        activityInfos.Clear();
        unionNumericData.Clear();
        signUpWonderIds.Clear();
        canJoinRallyCount = 0;
        updateGiftCounts.Clear();
        giftChestInfo = null;
        todayMaxPriceRate = 0;
        unlockedTrap = false;
        trapID = 0L;
        trapBattleStartTime = 0L;
        totalTrapDamage = 0L;
        playerTrapDamage = 0L;
        trapInfo = null;
        unionWorldTrendStageData.Clear();
        mapMarkDatas.Clear();
        impeachInfo = null;
        unionResInfo.Clear();
        unlockedTechLevels.Clear();
        researchingInfo = null;
        totalTechScore = 0;
        unlockSoldierLevel = 0;
        donateItemIDs.Clear();
        shipData = null;
        showRedTips.Clear();
        lastBeInviteTeleportID = 0L;
        lastInviteTelePortPlayerID = 0L;
        reserveInfo = null;
        expdInfo = null;
        gvgStarCount = 0;
        skillLevels.Clear();
        skillTriggerDatas.Clear();
    }
}

/// <summary>
/// 更新字段管理器 <String + Int> 集合
/// </summary>
public sealed class UpdateUnionNumericNtf : GARBEZO.Google.Protobuf.IMessage
{
    /// <summary>
    /// Omitted from the encoding when null or empty; Decode restores it as "", so a null sourceKey
    /// comes back as "".
    /// </summary>
    public string sourceKey { get; set; } = "";
    public Dictionary<int, long> affixInfo { get; private set; } = new Dictionary<int, long>();
    /// <summary>
    /// Writes sourceKey as field 1, then one field-2 entry per affixInfo pair, with zero keys and
    /// values left out of each entry.
    /// </summary>
    public void Encode(CodedOutputStream writer)
    {
        //sourceKey != ""
        if (!string.IsNullOrEmpty(sourceKey))
        {
            writer.WriteTag(1, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteString(sourceKey);
        }
        foreach(var kv in affixInfo)
        {
            writer.WriteTag(2, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            if(kv.Key != 0)
            {
                writer.WriteTag(1, ProtoFormat.VARINT);
                writer.WriteInt32(kv.Key);
            }
            if(kv.Value != 0L)
            {
                writer.WriteTag(2, ProtoFormat.VARINT);
                writer.WriteInt64(kv.Value);
            }
            writer.WriteMessageEnd();
        }

    }
    /// <summary>
    /// Clears both fields, then reads the string at tag 10 and the int-to-long map entries at tag
    /// 18, skipping any other tag.
    /// </summary>
    public void Decode(CodedInputStream reader)
    {
        sourceKey = "";
        affixInfo.Clear();

        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 10://1 << 3 | 2
                    sourceKey = reader.ReadString();
                    break;
                case 18://2 << 3 | 2
                    if(reader.ReadMessageStart())
                    {
                        int localKeyaffixInfo = 0;
                        long localValaffixInfo = 0L;
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0)
                        {
                            switch (tag2)
                            {
                                case 8://1 << 3 | 0
                                    localKeyaffixInfo = reader.ReadInt32();
                                    break;
                                case 16://2 << 3 | 0
                                    localValaffixInfo = reader.ReadInt64();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // A duplicate key across entries makes Add throw; a missing key or value
                        // falls back to 0.
                        affixInfo.Add(localKeyaffixInfo, localValaffixInfo);
                        reader.ReadMessageEnd(false);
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
        sourceKey = "";
        affixInfo.Clear();
    }
}

/// <summary>
/// 移除数值源
/// </summary>
public sealed class RemoveUnionSourceChangesNtf : GARBEZO.Google.Protobuf.IMessage
{
    /// <summary>
    /// Every key is written as its own field-1 string, because strings cannot be packed.
    /// </summary>
    public List<string> sourceKeys { get; private set; } = new List<string>();
    public void Encode(CodedOutputStream writer)
    {
        // There is no empty check per item, so empty strings in the list are written and decoded
        // back as empty strings.
        foreach(var item in sourceKeys)
        {
            writer.WriteTag(1, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteString(item);
        }

    }
    /// <summary>
    /// With only one known field, Decode uses a plain tag comparison instead of a switch; each
    /// tag-10 occurrence appends one string.
    /// </summary>
    public void Decode(CodedInputStream reader)
    {
        sourceKeys.Clear();

        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            if(tag == 10)//1 << 3 | 2
            {
                string value = reader.ReadString();
                sourceKeys.Add(value);
            }
            else
            {
                reader.SkipLastField();
            }
        }
    }
    public void Reset()
    {
        sourceKeys.Clear();
    }
}

/// <summary>
/// Carries a union ID and its MapNumericData, each omitted when at its default.
/// </summary>
public sealed class UpdateUnionAllNumericToMapNtf : GARBEZO.Google.Protobuf.IMessage
{
    public long unionID { get; set; } = 0L;
    public MapNumericData unionNumericData { get; set; } = null;
    public void Encode(CodedOutputStream writer)
    {
        //unionID != 0L
        if (unionID != 0L)
        {
            writer.WriteTag(1, ProtoFormat.VARINT);
            writer.WriteInt64(unionID);
        }
        //unionNumericData != null
        if (unionNumericData != null)
        {
            writer.WriteTag(2, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            {
                unionNumericData.Encode(writer);
            }
            writer.WriteMessageEnd();
        }
    }
    public void Decode(CodedInputStream reader)
    {
        unionID = 0L;
        unionNumericData = null;

        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 8://1 << 3 | 0
                    unionID = reader.ReadInt64();
                    break;
                case 18://2 << 3 | 2
                    // Like the ack's message fields, this is assigned before the body check, so
                    // seeing tag 18 always leaves unionNumericData non-null.
                    unionNumericData = new MapNumericData();
                    if(reader.ReadMessageStart())
                    {
                        unionNumericData.Decode(reader);
                        reader.ReadMessageEnd(false);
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
        unionID = 0L;
        unionNumericData = null;
    }
}

/// <summary>
/// Long-to-int map sent as repeated field-1 entries with the key in entry field 1 and the value in
/// entry field 2.
/// </summary>
public sealed class UpdateTodayMaxPricePlayersNtf : GARBEZO.Google.Protobuf.IMessage
{
    public Dictionary<long, int> todayMaxPricePlayers { get; private set; } = new Dictionary<long, int>();
    public void Encode(CodedOutputStream writer)
    {
        // Zero keys and values are left out of each entry, and Decode's local defaults restore
        // them as 0.
        foreach(var kv in todayMaxPricePlayers)
        {
            writer.WriteTag(1, ProtoFormat.LENGTH_DELIMITED);
            writer.WriteMessageStart();
            if(kv.Key != 0L)
            {
                writer.WriteTag(1, ProtoFormat.VARINT);
                writer.WriteInt64(kv.Key);
            }
            if(kv.Value != 0)
            {
                writer.WriteTag(2, ProtoFormat.VARINT);
                writer.WriteInt32(kv.Value);
            }
            writer.WriteMessageEnd();
        }
    }
    public void Decode(CodedInputStream reader)
    {
        todayMaxPricePlayers.Clear();

        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            // Only tag 10 (field 1, length-delimited) is an entry; every other tag is skipped.
            if(tag == 10)//1 << 3 | 2
            {
                if(reader.ReadMessageStart())
                {
                    long localKeytodayMaxPricePlayers = 0L;
                    int localValtodayMaxPricePlayers = 0;
                    uint tag2;
                    while ((tag2 = reader.ReadTag()) != 0)
                    {
                        switch (tag2)
                        {
                            case 8://1 << 3 | 0
                                localKeytodayMaxPricePlayers = reader.ReadInt64();
                                break;
                            case 16://2 << 3 | 0
                                localValtodayMaxPricePlayers = reader.ReadInt32();
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                        }
                    }
                    // A repeated key makes Add throw, as in the other map decoders.
                    todayMaxPricePlayers.Add(localKeytodayMaxPricePlayers, localValtodayMaxPricePlayers);
                    reader.ReadMessageEnd(false);
                }
            }
            else
            {
                reader.SkipLastField();
            }
        }
    }
    public void Reset()
    {
        todayMaxPricePlayers.Clear();
    }
}

/// <summary>
/// The attribute names WonderRegisterAck as the response type paired with this request.
/// </summary>
[ResponseType("WonderRegisterAck")]
public sealed class WonderRegisterReq : GARBEZO.Google.Protobuf.IRequest
{
    /// <summary>
    /// Unlike the other classes, these scalar properties have no initializers and rely on C#
    /// defaults, which match the values Decode and Reset assign.
    /// </summary>
    public long playerID { get; set; }
    public long unitID { get; set; }
    public long unionID { get; set; }
    public int typeId { get; set; }
    public SeaAreaFlag seaArea { get; set; }
    /// <summary>
    /// Packed ints at field 7.
    /// </summary>
    public List<int> voteHours { get; private set; } = new List<int>();
    /// <summary>
    /// Writes fields 1 to 4 and 6 when non-default, then always writes the packed voteHours block,
    /// even when it is empty.
    /// </summary>
    public void Encode(CodedOutputStream writer)
    {
        //playerID != 0L
        if (playerID != 0L)
        {
            writer.WriteTag(1, ProtoFormat.VARINT);
            writer.WriteInt64(playerID);
        }
        //unitID != 0L
        if (unitID != 0L)
        {
            writer.WriteTag(2, ProtoFormat.VARINT);
            writer.WriteInt64(unitID);
        }
        //unionID != 0L
        if (unionID != 0L)
        {
            writer.WriteTag(3, ProtoFormat.VARINT);
            writer.WriteInt64(unionID);
        }
        //typeId != 0
        if (typeId != 0)
        {
            writer.WriteTag(4, ProtoFormat.VARINT);
            writer.WriteInt32(typeId);
        }
        //seaArea != SeaAreaFlag.None
        if (seaArea != SeaAreaFlag.None)
        {
            // The enum goes out as its int value under tag 48 and is skipped when equal to
            // SeaAreaFlag.None.
            writer.WriteTag(6, ProtoFormat.VARINT);
            writer.WriteEnum((int)seaArea);
        }
        // Always emitted; an empty list gives field 7 with a zero-length body.
        writer.WriteTag(7, ProtoFormat.LENGTH_DELIMITED);
        writer.WriteMessageStart();
        foreach(var item in voteHours)
        {
            writer.WriteInt32(item);
        }
        writer.WriteMessageEnd();

    }
    /// <summary>
    /// Resets every field, then matches tags 8, 16, 24, 32, 48 and 58; all other tags are skipped.
    /// </summary>
    public void Decode(CodedInputStream reader)
    {
        playerID = 0L;
        unitID = 0L;
        unionID = 0L;
        typeId = 0;
        seaArea = SeaAreaFlag.None;
        voteHours.Clear();

        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 8://1 << 3 | 0
                    playerID = reader.ReadInt64();
                    break;
                case 16://2 << 3 | 0
                    unitID = reader.ReadInt64();
                    break;
                case 24://3 << 3 | 0
                    unionID = reader.ReadInt64();
                    break;
                case 32://4 << 3 | 0
                    typeId = reader.ReadInt32();
                    break;
                case 48://6 << 3 | 0
                    // The int read is cast straight to SeaAreaFlag. C# allows the cast for any
                    // value, so numbers the enum does not define are kept as they are.
                    seaArea = (SeaAreaFlag)reader.ReadEnum();
                    break;
                case 58://7 << 3 | 2
                    if(reader.ReadMessageStart())
                    {
                        // Reads varints until the end of the packed block; each read appends one
                        // hour to voteHours.
                        while (!reader.ReachedLimit)
                        {
                            int value = reader.ReadInt32();
                            voteHours.Add(value);
                        }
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
    /// Sets the same defaults as the start of Decode and keeps the voteHours list instance.
    /// </summary>
    public void Reset()
    {
        playerID = 0L;
        unitID = 0L;
        unionID = 0L;
        typeId = 0;
        seaArea = SeaAreaFlag.None;
        voteHours.Clear();
    }
}
#endregion

}
