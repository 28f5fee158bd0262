/*
 * Defines three activity records that convert themselves to and from the protobuf wire format with
 * the same pattern. Encode writes each non-default field as a tag and a value. Decode first
 * returns every member to its default, then reads tags until the reader returns 0, assigning by
 * tag and skipping any it does not know. Reset sets the same defaults without reading. Two classes
 * hold only scalar fields; ActivityHeroVerifyData adds an int-to-int map sent as repeated
 * key/value entries.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Holds two long scores sent as varint fields 1 and 2. A zero score is not written and decodes
    /// back as 0.
    /// </summary>
    public sealed class ActivityScoreGuildInternalData : IMessage
    {
        public long score { get; set; }
        public long guildRankScore { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (score != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(score);
            }

            if (guildRankScore != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(guildRankScore);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            score = 0;
            guildRankScore = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        score = reader.ReadInt64();
                        break;
                    case 16:
                        guildRankScore = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            score = 0;
            guildRankScore = 0;
        }
    }

    /// <summary>
    /// Holds eleven scalar fields numbered 1 to 11 in declaration order. Each tag is the field
    /// number times 8 because the wire type is 0, so stageLevel, field 7, uses tag 56.
    /// </summary>
    public sealed class ActivityHeroChampionRoadData : IMessage
    {
        public int todayActionTime { get; set; }
        public int atkNum { get; set; }
        public int defNum { get; set; }
        public int actionTotalNum { get; set; }
        public int addScore { get; set; }
        public int contentId { get; set; }
        public int stageLevel { get; set; }
        public long openGiftId { get; set; }
        public long addActionTime { get; set; }
        public int chanceContentId { get; set; }
        public int chanceOption { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (todayActionTime != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(todayActionTime);
            }

            if (atkNum != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(atkNum);
            }

            if (defNum != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(defNum);
            }

            if (actionTotalNum != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(actionTotalNum);
            }

            if (addScore != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(addScore);
            }

            if (contentId != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(contentId);
            }

            if (stageLevel != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(stageLevel);
            }

            // The two long fields, 8 and 9, are written with WriteInt64 and read back with
            // ReadInt64, so the width used on each side must match.
            if (openGiftId != 0)
            {
                writer.WriteTag(64);
                writer.WriteInt64(openGiftId);
            }

            if (addActionTime != 0)
            {
                writer.WriteTag(72);
                writer.WriteInt64(addActionTime);
            }

            if (chanceContentId != 0)
            {
                writer.WriteTag(80);
                writer.WriteInt32(chanceContentId);
            }

            if (chanceOption != 0)
            {
                writer.WriteTag(88);
                writer.WriteInt32(chanceOption);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // All eleven members are cleared first. A field left off the wire because it was 0
            // therefore reads back as 0, not as an older value.
            todayActionTime = 0;
            atkNum = 0;
            defNum = 0;
            actionTotalNum = 0;
            addScore = 0;
            contentId = 0;
            stageLevel = 0;
            openGiftId = 0;
            addActionTime = 0;
            chanceContentId = 0;
            chanceOption = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        todayActionTime = reader.ReadInt32();
                        break;
                    case 16:
                        atkNum = reader.ReadInt32();
                        break;
                    case 24:
                        defNum = reader.ReadInt32();
                        break;
                    case 32:
                        actionTotalNum = reader.ReadInt32();
                        break;
                    case 40:
                        addScore = reader.ReadInt32();
                        break;
                    case 48:
                        contentId = reader.ReadInt32();
                        break;
                    case 56:
                        stageLevel = reader.ReadInt32();
                        break;
                    case 64:
                        openGiftId = reader.ReadInt64();
                        break;
                    case 72:
                        addActionTime = reader.ReadInt64();
                        break;
                    case 80:
                        chanceContentId = reader.ReadInt32();
                        break;
                    case 88:
                        chanceOption = reader.ReadInt32();
                        break;
                    // Any tag not in 8 through 88 is skipped. That includes a known field number
                    // sent with another wire type, such as field 1 as tag 10.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the same defaults Decode starts from. A new field has to be added to Encode, to
        /// Decode's switch and to both reset lists together.
        /// </summary>
        public void Reset()
        {
            todayActionTime = 0;
            atkNum = 0;
            defNum = 0;
            actionTotalNum = 0;
            addScore = 0;
            contentId = 0;
            stageLevel = 0;
            openGiftId = 0;
            addActionTime = 0;
            chanceContentId = 0;
            chanceOption = 0;
        }
    }

    /// <summary>
    /// Holds three scalars on fields 1 to 3 and createCosts on field 4. createCosts is a map whose
    /// entries are length-delimited blocks under tag 34.
    /// </summary>
    public sealed class ActivityHeroVerifyData : IMessage
    {
        public bool usedFree { get; set; }
        public long taskId { get; set; }
        public long destroyTime { get; set; }

        public System.Collections.Generic.Dictionary<int, int> createCosts { get; private set; } = new System.Collections.Generic.Dictionary<int, int>();

        public void Encode(CodedOutputStream writer)
        {
            if (usedFree)
            {
                writer.WriteTag(8);
                writer.WriteBool(usedFree);
            }

            // taskId here is a long written with WriteInt64, unlike the int taskId of
            // ActivityBountyTaskData.
            if (taskId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(taskId);
            }

            if (destroyTime != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(destroyTime);
            }

            // Writes one tag 34 block per pair. For {101: 50} the block is tag 8, 101, tag 16, 50.
            foreach (var item in createCosts)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                {
                    if (item.Key != 0)
                    {
                        writer.WriteTag(8);
                        writer.WriteInt32(item.Key);
                    }

                    if (item.Value != 0)
                    {
                        writer.WriteTag(16);
                        writer.WriteInt32(item.Value);
                    }
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            usedFree = false;
            taskId = 0;
            destroyTime = 0;
            createCosts.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        usedFree = reader.ReadBool();
                        break;
                    case 16:
                        taskId = reader.ReadInt64();
                        break;
                    case 24:
                        destroyTime = reader.ReadInt64();
                        break;
                    case 34:
                        // repeated Dictionary field
                        if (reader.ReadMessageStart())
                        {
                            // Fresh zeros for each entry keep a missing key or value from taking
                            // on the previous entry's data.
                            int itemKey = 0;
                            int itemValue = 0;
                            uint itemTag;
                            while ((itemTag = reader.ReadTag()) != 0)
                            {
                                switch (itemTag)
                                {
                                    case 8:
                                        itemKey = reader.ReadInt32();
                                        break;
                                    case 16:
                                        itemValue = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Add throws on a key that is already present. Because Decode cleared
                            // createCosts first, this happens only when one message carries the
                            // same key twice.
                            createCosts.Add(itemKey, itemValue);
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
            usedFree = false;
            taskId = 0;
            destroyTime = 0;
            createCosts.Clear();
        }
    }
}
