/*
 * Serializes a request with an activity id, an item count, a union id and a union display name. It
 * is marked with a ResponseType attribute naming the reply class. Encode omits zero numbers and
 * empty strings. Decode resets every field and then reads tags until the stream gives 0.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{
    [ResponseType("DonateKvkSeasonUnionAccessInfluenceAck")]
    public sealed class DonateKvkSeasonUnionAccessInfluenceReq : IRequest
    {
        #region 成员

        public long activityID { get; set; }

        public int itemCount { get; set; }

        public long unionID { get; set; }

        /// <summary>
        /// The name defaults to empty, not null, and Decode and Reset also restore empty. So a null
        /// assigned here comes back as an empty string after a round trip.
        /// </summary>
        public string unionShowName { get; set; } = "";

        #endregion

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (activityID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (itemCount != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(itemCount);
            }
            if (unionID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(unionID);
            }
            // Null and empty names are both left out. Tag 34 is field 4 with the length-delimited
            // wire type (4 × 8 + 2).
            if (!string.IsNullOrEmpty(unionShowName))
            {
                writer.WriteTag(34);
                writer.WriteString(unionShowName);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            activityID = 0;
            itemCount = 0;
            unionID = 0;
            unionShowName = "";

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
                            itemCount = reader.ReadInt32();
                        }
                        break;
                    case 24:
                        {
                            unionID = reader.ReadInt64();
                        }
                        break;
                    case 34:
                        {
                            unionShowName = reader.ReadString();
                        }
                        break;
                    // Unknown tags are skipped, so input with extra fields still decodes.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            activityID = 0;
            itemCount = 0;
            unionID = 0;
            unionShowName = "";

        }
    }
}
