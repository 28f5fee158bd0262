/*
 * Serializes a response with an error code, an activity id, a union id, an influence value, a list
 * of union access records, an accessed flag, an item count and an actually-used item count. Encode
 * writes scalars only when they are non-zero or true, and writes each list entry as its own nested
 * message. Decode zeroes everything and clears the list, then reads tags until the stream gives 0.
 * Reset leaves the object in the same state Decode starts from.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    public sealed class DonateKvkSeasonUnionAccessInfluenceAck : IResponse
    {
        #region 成员

        public int errCode { get; set; }

        public long activityID { get; set; }

        public long unionID { get; set; }

        public int influence { get; set; }

        /// <summary>
        /// The list is created once and afterwards only cleared by Decode and Reset. Because the
        /// setter is private and the list is never replaced, a reference to it held elsewhere stays
        /// valid.
        /// </summary>
        public List<KvkSeasonActivityUnionAccessData> hasAccessUnions { get; private set; } = new List<KvkSeasonActivityUnionAccessData>();

        public bool hasAccessed { get; set; }

        public int itemCount { get; set; }

        public int actualUsedItemCount { get; set; }

        #endregion

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                // 8032 is field 1004 with varint wire type (1004 × 8 + 0). It is written before
                // field 1, but Decode accepts it at any position in the input.
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (unionID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(unionID);
            }
            if (influence != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(influence);
            }
            // Each element gets its own tag 34 (field 4, length-delimited), and an empty list
            // writes nothing. A null element is still written, as an empty nested message.
            foreach (var item in hasAccessUnions)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Only true is written, so false and an absent field decode the same way.
            if (hasAccessed)
            {
                writer.WriteTag(40);
                writer.WriteBool(hasAccessed);
            }
            if (itemCount != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(itemCount);
            }
            if (actualUsedItemCount != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(actualUsedItemCount);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            activityID = 0;
            unionID = 0;
            influence = 0;
            hasAccessUnions.Clear();
            hasAccessed = false;
            itemCount = 0;
            actualUsedItemCount = 0;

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
                    case 16:
                        {
                            unionID = reader.ReadInt64();
                        }
                        break;
                    case 24:
                        {
                            influence = reader.ReadInt32();
                        }
                        break;
                    case 34:
                        {
                            // A new element is added for every tag 34, even when ReadMessageStart
                            // returns false and the element keeps its defaults. As a result, the
                            // list count equals the number of tag-34 entries read.
                            KvkSeasonActivityUnionAccessData item = null;
                            item = new KvkSeasonActivityUnionAccessData();
                            if (reader.ReadMessageStart())
                            {
                                item.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            hasAccessUnions.Add(item);
                        }
                        break;
                    case 40:
                        {
                            hasAccessed = reader.ReadBool();
                        }
                        break;
                    case 48:
                        {
                            itemCount = reader.ReadInt32();
                        }
                        break;
                    case 56:
                        {
                            actualUsedItemCount = reader.ReadInt32();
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
            unionID = 0;
            influence = 0;
            hasAccessUnions.Clear();
            hasAccessed = false;
            itemCount = 0;
            actualUsedItemCount = 0;

        }
    }
}
