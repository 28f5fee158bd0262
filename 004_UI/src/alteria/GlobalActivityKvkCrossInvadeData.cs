/*
 * Defines four global activity records that each encode to and decode from the protobuf wire
 * format. GlobalActivityRelationData and GlobalActivityCrossPrepareData hold only scalar ids,
 * times and config ids. GlobalActivityKvkData nests a KvkActivityBasicData message and an
 * int-to-int map, and GlobalActivityInvadeData pairs a winner server id with an int-to-long score
 * map. Each class writes only non-default values, resets its members before decoding, assigns by
 * tag until ReadTag returns 0, skips tags it does not recognise, and offers Reset to clear state
 * without reading.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Holds four scalar fields, numbered 1 to 4: three longs, then the config id as an int.
    /// </summary>
    public sealed class GlobalActivityRelationData : IMessage
    {
        public long relationActivityId { get; set; }
        public long relationActivityStartTime { get; set; }
        public long relationActivityEndTime { get; set; }
        public int relationActivityCfgId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (relationActivityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(relationActivityId);
            }

            if (relationActivityStartTime != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(relationActivityStartTime);
            }

            if (relationActivityEndTime != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(relationActivityEndTime);
            }

            if (relationActivityCfgId != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(relationActivityCfgId);
            }
        }

        /// <summary>
        /// Members are zeroed before the loop, so fields that were omitted because they were 0 read
        /// back as 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            relationActivityId = 0;
            relationActivityStartTime = 0;
            relationActivityEndTime = 0;
            relationActivityCfgId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        relationActivityId = reader.ReadInt64();
                        break;
                    case 16:
                        relationActivityStartTime = reader.ReadInt64();
                        break;
                    case 24:
                        relationActivityEndTime = reader.ReadInt64();
                        break;
                    case 32:
                        relationActivityCfgId = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            relationActivityId = 0;
            relationActivityStartTime = 0;
            relationActivityEndTime = 0;
            relationActivityCfgId = 0;
        }
    }

    /// <summary>
    /// basicData is the nested message field 1, and serverRanks is the map field 2.
    /// </summary>
    public sealed class GlobalActivityKvkData : IMessage
    {
        public KvkActivityBasicData basicData { get; set; }

        public Dictionary<int, int> serverRanks { get; private set; } = new Dictionary<int, int>();

        public void Encode(CodedOutputStream writer)
        {
            // Nothing is written for a null basicData, and Decode then leaves it null.
            if (basicData != null)
            {
                writer.WriteTag(10);
                // basicData.Encode writes its own tags into the block opened here, so the nested
                // fields sit inside field 1's length-delimited data.
                writer.WriteMessageStart();
                {
                    if (basicData != null)
                    {
                        basicData.Encode(writer);
                    }
                }
                writer.WriteMessageEnd();
            }

            foreach (var item in serverRanks)
            {
                // Tag 18 is field 2, length-delimited. There is one block per pair, with the
                // server key as inner field 1 and the rank as inner field 2.
                writer.WriteTag(18);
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
            // basicData is set to null, not reset in place, so each decode that sees tag 10
            // creates a new object.
            basicData = null;
            serverRanks.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // The new object is assigned before the block is opened, so basicData is
                        // non-null from here on even if ReadMessageStart returns false.
                        basicData = new KvkActivityBasicData();
                        // message field:
                        if (reader.ReadMessageStart())
                        {
                            // The nested Decode runs its own ReadTag loop, which ends at this
                            // block's limit. ReadMessageEnd then returns reading to the outer
                            // fields.
                            basicData.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 18:
                        // repeated Dictionary field
                        if (reader.ReadMessageStart())
                        {
                            // Zeros set for each entry make an omitted key or rank decode as 0.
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

                            // Add throws if one message lists the same server id twice.
                            serverRanks.Add(itemKey, itemValue);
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
            basicData = null;
            serverRanks.Clear();
        }
    }

    /// <summary>
    /// Holds five scalars on fields 1 to 5. winnerServerID and relationCfgId are ints and the other
    /// three are longs.
    /// </summary>
    public sealed class GlobalActivityCrossPrepareData : IMessage
    {
        public int winnerServerID { get; set; }
        public long relationActivityId { get; set; }
        public long relationStartTime { get; set; }
        public long relationEndTime { get; set; }
        public int relationCfgId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (winnerServerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(winnerServerID);
            }

            if (relationActivityId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(relationActivityId);
            }

            if (relationStartTime != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(relationStartTime);
            }

            if (relationEndTime != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt64(relationEndTime);
            }

            if (relationCfgId != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(relationCfgId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Defaults are set first, so any field absent from the input stays 0.
            winnerServerID = 0;
            relationActivityId = 0;
            relationStartTime = 0;
            relationEndTime = 0;
            relationCfgId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        winnerServerID = reader.ReadInt32();
                        break;
                    case 16:
                        relationActivityId = reader.ReadInt64();
                        break;
                    case 24:
                        relationStartTime = reader.ReadInt64();
                        break;
                    case 32:
                        relationEndTime = reader.ReadInt64();
                        break;
                    case 40:
                        relationCfgId = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            winnerServerID = 0;
            relationActivityId = 0;
            relationStartTime = 0;
            relationEndTime = 0;
            relationCfgId = 0;
        }
    }


    /// <summary>
    /// Holds winnerServerID on field 1 and serverScores, an int-to-long map, on field 2.
    /// </summary>
    public sealed class GlobalActivityInvadeData : IMessage
    {
        public int winnerServerID { get; set; }

        public Dictionary<int, long> serverScores { get; private set; } = new Dictionary<int, long>();

        public void Encode(CodedOutputStream writer)
        {
            if (winnerServerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(winnerServerID);
            }

            // For {3: 9000} the tag 18 block holds tag 8, 3, tag 16, 9000. The value goes out
            // through WriteInt64 because scores are long.
            foreach (var item in serverScores)
            {
                writer.WriteTag(18);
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
                        writer.WriteInt64(item.Value);
                    }
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            winnerServerID = 0;
            serverScores.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        winnerServerID = reader.ReadInt32();
                        break;
                    case 18:
                        // repeated Dictionary field
                        if (reader.ReadMessageStart())
                        {
                            int itemKey = 0;
                            // The value is a long here and is read with ReadInt64, unlike the int
                            // values in this file's other map.
                            long itemValue = 0;
                            uint itemTag;
                            while ((itemTag = reader.ReadTag()) != 0)
                            {
                                switch (itemTag)
                                {
                                    case 8:
                                        itemKey = reader.ReadInt32();
                                        break;
                                    case 16:
                                        itemValue = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A repeated server id makes Add throw. An empty entry adds key 0 with
                            // score 0.
                            serverScores.Add(itemKey, itemValue);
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
        /// Clears to the same state Decode starts from, without touching the reader.
        /// </summary>
        public void Reset()
        {
            winnerServerID = 0;
            serverScores.Clear();
        }
    }
}
