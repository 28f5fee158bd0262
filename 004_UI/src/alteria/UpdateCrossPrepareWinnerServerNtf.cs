/*
 * Serializes a notification holding an activity id, a winning server id and an optional nested
 * GlobalActivityRelationData. Encode writes the two ids when non-zero, and writes the nested
 * object under tag 26 (field 3, length-delimited) only when it is non-null. Decode sets the nested
 * object to null first and creates one only when tag 26 appears, so readers must handle null.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UpdateCrossPrepareWinnerServerNtf : IMessage
    {
        #region 成员

        public long activityID { get; set; }

        public int winnerServerID { get; set; }

        /// <summary>
        /// Null means the field is absent. After Decode it stays null unless the input carried tag
        /// 26.
        /// </summary>
        public GlobalActivityRelationData relationData { get; set; }

        #endregion

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (activityID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (winnerServerID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(winnerServerID);
            }
            {
                if (relationData != null)
                {
                    writer.WriteTag(26);
                    writer.WriteMessageStart();
                    if (relationData != null)
                    {
                        relationData.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            activityID = 0;
            winnerServerID = 0;
            relationData = null;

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
                    case 16:
                        {
                            winnerServerID = reader.ReadInt32();
                        }
                        break;
                    case 26:
                        {
                            // The object is created before ReadMessageStart, so it is non-null
                            // after this case even if no nested body is read. A repeated tag 26
                            // replaces the earlier object.
                            relationData = new GlobalActivityRelationData();
                            if (reader.ReadMessageStart())
                            {
                                relationData.Decode(reader);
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
            activityID = 0;
            winnerServerID = 0;
            relationData = null;

        }
    }
}
