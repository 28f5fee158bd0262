/*
 * Serializes a response holding an error code, an activity id and a list of RankSlotItemData
 * entries. Encode writes each list element as its own tag-18 nested message after the two scalars.
 * Decode clears the list, then appends one element per tag 18 in the order they arrive, so the
 * order on the wire becomes the list order.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    public sealed class PullCrossPrepareServerRankAck : IResponse
    {
        #region 成员

        public int errCode { get; set; }

        public long activityID { get; set; }

        /// <summary>
        /// The list is created once and only cleared by Decode and Reset, so the same instance
        /// survives every decode.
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
            foreach (var item in totalRanklist)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // A null element still produces an empty nested message, which decodes back as a
                // default object rather than null.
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
                            // The element is added even when ReadMessageStart returns false, in
                            // which case it keeps its default values.
                            item = new RankSlotItemData();
                            if (reader.ReadMessageStart())
                            {
                                item.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            totalRanklist.Add(item);
                        }
                        break;
                    // Tag 8032 (field 1004, varint) can appear anywhere in the input, because the
                    // switch does not depend on order.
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
