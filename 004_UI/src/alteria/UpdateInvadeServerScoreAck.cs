/*
 * Serializes a response with an error code, an activity id and a map from server id to score. Each
 * pair is written as a tag-18 nested entry holding the key as field 1 and the value as field 2,
 * the usual protobuf map layout. Decode clears the map and then rebuilds it from those entries.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    public sealed class UpdateInvadeServerScoreAck : IResponse
    {
        #region 成员

        public int errCode { get; set; }

        public long activityID { get; set; }

        /// <summary>
        /// The map instance is fixed by the private setter, and Decode and Reset empty it in place.
        /// </summary>
        public Dictionary<int, long> serverScores { get; private set; } = new Dictionary<int, long>();

        #endregion

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            foreach (var item in serverScores)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // Key and value are each omitted when 0. For example, the pair (3, 0) writes only
                // the key, and decoding restores the value as 0.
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
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            activityID = 0;
            serverScores.Clear();

            uint tagOrKey;
            while ((tagOrKey = reader.ReadTag()) != 0)
            {
                switch (tagOrKey)
                {
                    case 8:
                        {
                            activityID = reader.ReadInt64();
                        }
                        break;
                    case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Fresh defaults for each entry keep a field missing from this
                                // entry from taking its value from the previous entry.
                                int key = 0;
                                long value = 0;
                                uint tag;
                                // The inner loop ends when ReadTag returns 0 at the end of the
                                // entry, and ReadMessageEnd follows it.
                                while ((tag = reader.ReadTag()) != 0)
                                {
                                    switch (tag)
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
                                // Dictionary.Add throws on a repeated server id, so two entries
                                // with the same key stop decoding with an exception.
                                serverScores.Add(key, value);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    case 8032:
                        {
                            errCode = reader.ReadInt32();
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
            errCode = 0;
            activityID = 0;
            serverScores.Clear();
        }
    }
}
