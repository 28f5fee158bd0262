/*
 * Carries the optional extra data of one mail as a protobuf-style message. Its parts are battle,
 * rank, scout, explore and GvG sub-records, a troop id, a target, replay data, a season config id,
 * a battle type, a reward map and a list of endow items. Each sub-record is a nested message
 * handled by its own class's Encode and Decode. Single-valued fields keep the last value read,
 * while rewardInfos and endowItems gain one entry per occurrence of their tag. Decode starts from
 * Reset, and GetReplayFightInfo then reads the replay part to pick one side's fight record.
 */
namespace alteria {
    public sealed class MailTypeExtraInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Returns null when replayInfo is null. Otherwise the attacking side comes from position 0
        /// of replayInfo.fightInfos and the other side from position 1.
        /// </summary>
        public ReplayFightInfo GetReplayFightInfo(bool isAttack)
        {
            if (replayInfo == null)
            {
                return null;
            }
            
            var index = isAttack ? 0 : 1;
            return replayInfo.fightInfos[index];
        }

        public MailTypeBattleExtraInfo battleExtraInfo { get; set; }
        public MailTypeRankExtraInfo rankExtraInfo { get; set; }
        public MailScoutExtraInfo scoutInfo { get; set; }
        public MailExploreExtraInfo exploreInfo { get; set; }
        public MailGvGStarChangeInfo gvgStarChangeInfo { get; set; }
        public MailGvGBattleInfo gvgBattleInfo { get; set; }
        public long troopID { get; set; }
        public TargetInfoData targetInfo { get; set; }
        public ReplayInfos replayInfo { get; set; }
        public int expdSeasonCfgID { get; set; }
        public TroopBattleType battleType { get; set; }

        /// <summary>
        /// Both collections have private setters and are emptied in place by Reset, so a reference
        /// held by a caller sees the new contents after Decode.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, long> rewardInfos { get; private set; } = new System.Collections.Generic.Dictionary<int, long>();
        public System.Collections.Generic.List<EndowItemData> endowItems { get; private set; } = new System.Collections.Generic.List<EndowItemData>();

        /// <summary>
        /// Tags are the field number times eight plus the wire type. 10 to 50 are fields 1 to 6 as
        /// nested messages, and 72 is field 9 as a varint. 82, 90, 98 and 106 are fields 10 to 13
        /// length-delimited, and 112 and 120 are fields 14 and 15 as varints. Fields 7 and 8 are
        /// never written.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (battleExtraInfo != null)
            {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                battleExtraInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (rankExtraInfo != null)
            {
                writer.WriteTag(18u);
                writer.WriteMessageStart();
                rankExtraInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (scoutInfo != null)
            {
                writer.WriteTag(26u);
                writer.WriteMessageStart();
                scoutInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (exploreInfo != null)
            {
                writer.WriteTag(34u);
                writer.WriteMessageStart();
                exploreInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (gvgStarChangeInfo != null)
            {
                writer.WriteTag(42u);
                writer.WriteMessageStart();
                gvgStarChangeInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (gvgBattleInfo != null)
            {
                writer.WriteTag(50u);
                writer.WriteMessageStart();
                gvgBattleInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (troopID != 0L)
            {
                writer.WriteTag(72u);
                writer.WriteInt64(troopID);
            }
            // Each dictionary entry becomes its own tag-82 block, with the key as field 1 and the
            // value as field 2, the protobuf map-entry layout. A zero key or value is left out of
            // the block and reads back as zero. Entries are written in the dictionary's
            // enumeration order.
            foreach (var reward in rewardInfos)
            {
                writer.WriteTag(82u);
                writer.WriteMessageStart();
                if (reward.Key != 0)
                {
                    writer.WriteTag(8u);
                    writer.WriteInt32(reward.Key);
                }
                if (reward.Value != 0L)
                {
                    writer.WriteTag(16u);
                    writer.WriteInt64(reward.Value);
                }
                writer.WriteMessageEnd();
            }
            if (targetInfo != null)
            {
                writer.WriteTag(90u);
                writer.WriteMessageStart();
                targetInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            // Each element gets its own tag-98 block. A null element is written as an empty block,
            // which Decode turns into a default EndowItemData rather than null.
            foreach (var item in endowItems)
            {
                writer.WriteTag(98u);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (replayInfo != null)
            {
                writer.WriteTag(106u);
                writer.WriteMessageStart();
                replayInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (expdSeasonCfgID != 0)
            {
                writer.WriteTag(112u);
                writer.WriteInt32(expdSeasonCfgID);
            }
            if (battleType != TroopBattleType.None)
            {
                writer.WriteTag(120u);
                writer.WriteEnum((int)battleType);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Reset must come first because the reward and endow cases below only add to their
            // collections; without it, entries from an earlier decode would remain.
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    case 10:
                        battleExtraInfo = new MailTypeBattleExtraInfo();
                        if (reader.ReadMessageStart())
                        {
                            battleExtraInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 18:
                        rankExtraInfo = new MailTypeRankExtraInfo();
                        if (reader.ReadMessageStart())
                        {
                            rankExtraInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        scoutInfo = new MailScoutExtraInfo();
                        if (reader.ReadMessageStart())
                        {
                            scoutInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 34:
                        exploreInfo = new MailExploreExtraInfo();
                        if (reader.ReadMessageStart())
                        {
                            exploreInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 42:
                        gvgStarChangeInfo = new MailGvGStarChangeInfo();
                        if (reader.ReadMessageStart())
                        {
                            gvgStarChangeInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 50:
                        gvgBattleInfo = new MailGvGBattleInfo();
                        if (reader.ReadMessageStart())
                        {
                            gvgBattleInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 72:
                        troopID = reader.ReadInt64();
                        break;
                    case 82:
                        // An entry is read as a small message whose key and value start at zero
                        // and are overwritten by fields 1 and 2 when present, with other entry
                        // fields skipped. For example, an entry carrying only field 2 = 500 stores
                        // key 0 with value 500.
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            long value = 0L;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0u)
                            {
                                switch (entryTag)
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
                            // Dictionary.Add throws ArgumentException if the same key arrives in
                            // two entries of one stream, so each reward key has to occur only
                            // once.
                            rewardInfos.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 90:
                        targetInfo = new TargetInfoData();
                        if (reader.ReadMessageStart())
                        {
                            targetInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 98:
                    {
                        // An element is added for every tag-98 block, even when ReadMessageStart
                        // returns false, so the list length equals the number of blocks.
                        var item = new EndowItemData();
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        endowItems.Add(item);
                        break;
                    }
                    case 106:
                        replayInfo = new ReplayInfos();
                        if (reader.ReadMessageStart())
                        {
                            replayInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 112:
                        expdSeasonCfgID = reader.ReadInt32();
                        break;
                    case 120:
                        // The raw number is cast to TroopBattleType without a range check.
                        battleType = (TroopBattleType)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            battleExtraInfo = null;
            rankExtraInfo = null;
            scoutInfo = null;
            exploreInfo = null;
            gvgStarChangeInfo = null;
            gvgBattleInfo = null;
            troopID = 0L;
            rewardInfos.Clear();
            targetInfo = null;
            endowItems.Clear();
            replayInfo = null;
            expdSeasonCfgID = 0;
            battleType = TroopBattleType.None;
        }
    }
}
