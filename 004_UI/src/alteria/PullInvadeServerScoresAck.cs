/*
 * Serializes a response holding an error code, an activity id and a map from server id to score.
 * The map is written in protobuf map layout: one tag-18 nested entry per pair, with the key as
 * field 1 and the value as field 2. Decode rebuilds the map entry by entry, and both Reset and
 * Decode clear it first.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    public sealed class PullInvadeServerScoresAck : IResponse
    {
        #region 成员

        public int errCode { get; set; }

        public long activityID { get; set; }

        /// <summary>
        /// The Dictionary's enumeration order sets the order of entries on the wire, and the
        /// decoder does not depend on that order.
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
                // A zero key or zero value is left out of its entry, and the decoder's defaults of
                // 0 restore it. For example, the pair (0, 0) is sent as an empty entry.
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
                                // Key and value start at 0, so a field missing inside the entry
                                // reads as 0.
                                int key = 0;
                                long value = 0;
                                uint tag;
                                // This inner loop reads the entry's own fields until ReadTag
                                // returns 0, and only then is ReadMessageEnd called.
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
                                // Dictionary.Add throws when the same server id arrives twice, for
                                // example two entries that both have key 5.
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
