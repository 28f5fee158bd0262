/*
 * Serializes a response with an error code, an activity id and a list of RankSlotItemData entries.
 * Encode writes the scalars when non-zero, then every list element as a separate tag-18 nested
 * message in list order. Decode clears the list and appends one element for each tag 18, so wire
 * order becomes list order.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    public sealed class UpdateCrossPrepareServerScoreAck : IResponse
    {
        #region 成员

        public int errCode { get; set; }

        public long activityID { get; set; }

        /// <summary>
        /// The private setter keeps the list instance fixed, and Decode and Reset empty it in
        /// place.
        /// </summary>
        public List<RankSlotItemData> totalRanklist { get; private set; } = new List<RankSlotItemData>();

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
            // An empty list writes no bytes at all for field 2.
            foreach (var item in totalRanklist)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            activityID = 0;
            totalRanklist.Clear();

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
                            RankSlotItemData item = null;
                            item = new RankSlotItemData();
                            // When ReadMessageStart returns false, the element is still appended
                            // and holds only its defaults.
                            if (reader.ReadMessageStart())
                            {
                                item.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            totalRanklist.Add(item);
                        }
                        break;
                    // 8032 is field 1004 with varint wire type, and its position in the input does
                    // not matter to this switch.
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
            totalRanklist.Clear();
        }
    }
}
