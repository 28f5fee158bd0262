/*
 * Serializes a response holding an error code, an activity id and five optional RankSlotItemData
 * entries, each written as a nested message. Encode emits a nested field only when its property is
 * non-null, so null on the sending side means the field is absent on the wire. Decode sets all
 * five entries to null first and creates an object only for the tags it sees. Code reading these
 * properties after Decode must therefore handle null for any entry the input did not include.
 * Reset restores the same state that Decode starts from.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class PullCrossKvkActivityDetailInfoAck : IResponse
    {
        #region 成员

        public int errCode { get; set; }

        public long activityID { get; set; }

        /// <summary>
        /// Each of the five rank entries stays null until a matching nested field is decoded or a
        /// value is assigned.
        /// </summary>
        public RankSlotItemData selfRankData { get; set; }

        public RankSlotItemData selfLeaderRankData { get; set; }

        public RankSlotItemData selfUnionLeaderRankData { get; set; }

        public RankSlotItemData leaderRankData { get; set; }

        public RankSlotItemData unionLeaderRankData { get; set; }

        #endregion

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                // Tag 8032 is field 1004 with varint wire type. It is written first but decoded in
                // whatever position it arrives.
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            {
                // Nested entries use length-delimited tags: 18, 26, 34, 42 and 50 are fields 2
                // through 6 (field × 8 + 2).
                if (selfRankData != null)
                {
                    writer.WriteTag(18);
                    // WriteMessageStart and WriteMessageEnd bracket the nested body, and the two
                    // calls are paired in every block here.
                    writer.WriteMessageStart();
                    if (selfRankData != null)
                    {
                        selfRankData.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
            }
            {
                if (selfLeaderRankData != null)
                {
                    writer.WriteTag(26);
                    writer.WriteMessageStart();
                    if (selfLeaderRankData != null)
                    {
                        selfLeaderRankData.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
            }
            {
                if (selfUnionLeaderRankData != null)
                {
                    writer.WriteTag(34);
                    writer.WriteMessageStart();
                    if (selfUnionLeaderRankData != null)
                    {
                        selfUnionLeaderRankData.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
            }
            {
                if (leaderRankData != null)
                {
                    writer.WriteTag(42);
                    writer.WriteMessageStart();
                    if (leaderRankData != null)
                    {
                        leaderRankData.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
            }
            {
                if (unionLeaderRankData != null)
                {
                    writer.WriteTag(50);
                    writer.WriteMessageStart();
                    if (unionLeaderRankData != null)
                    {
                        unionLeaderRankData.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            activityID = 0;
            // Nulling every entry first means an entry absent from the input stays null instead of
            // keeping a previous message's object.
            selfRankData = null;
            selfLeaderRankData = null;
            selfUnionLeaderRankData = null;
            leaderRankData = null;
            unionLeaderRankData = null;

            uint tagOrKey;
            while ((tagOrKey = reader.ReadTag()) != 0)
            {
                switch (tagOrKey)
                {
                    case 8032:
                        {
                            errCode = reader.ReadInt32();
                        }
                        break;
                    case 8:
                        {
                            activityID = reader.ReadInt64();
                        }
                        break;
                    case 18:
                        {
                            // A fresh object is created whenever tag 18 appears, so it is non-null
                            // after this case even if ReadMessageStart returns false. If the tag
                            // repeats, the last one read wins.
                            selfRankData = new RankSlotItemData();
                            if (reader.ReadMessageStart())
                            {
                                selfRankData.Decode(reader);
                                // ReadMessageEnd is called only after a successful
                                // ReadMessageStart, which keeps the two balanced.
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    case 26:
                        {
                            selfLeaderRankData = new RankSlotItemData();
                            if (reader.ReadMessageStart())
                            {
                                selfLeaderRankData.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    case 34:
                        {
                            selfUnionLeaderRankData = new RankSlotItemData();
                            if (reader.ReadMessageStart())
                            {
                                selfUnionLeaderRankData.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    case 42:
                        {
                            // Tags 26, 34, 42 and 50 follow the same pattern as tag 18, each for
                            // its own property.
                            leaderRankData = new RankSlotItemData();
                            if (reader.ReadMessageStart())
                            {
                                leaderRankData.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    case 50:
                        {
                            unionLeaderRankData = new RankSlotItemData();
                            if (reader.ReadMessageStart())
                            {
                                unionLeaderRankData.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    // Unknown tags are skipped, so extra fields do not stop decoding.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
            activityID = 0;
            selfRankData = null;
            selfLeaderRankData = null;
            selfUnionLeaderRankData = null;
            leaderRankData = null;
            unionLeaderRankData = null;

        }
    }
}
