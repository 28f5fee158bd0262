/*
 * Round-trips five scalar fields through the protobuf wire format: integers as varints under tags
 * 8, 16, 32 and 40, and the string as a length-delimited field under tag 26. Encode omits zero
 * numbers and null or empty strings. Decode restores those defaults before reading, so an omitted
 * field decodes to 0 or to an empty string.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class CrossGvGBasicUnionData : IMessage
    {
        public int serverId { get; set; }

        public long unionId { get; set; }

        /// <summary>
        /// Starts as an empty string rather than null, and Decode and Reset restore that value, so
        /// readers see "" for an absent name.
        /// </summary>
        public string unionName { get; set; } = "";

        public int starCount { get; set; }

        public int originStarCount { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (serverId != 0) 
            {
                writer.WriteTag(8);
                writer.WriteInt32(serverId);
            }

            if (unionId != 0) 
            {
                writer.WriteTag(16);
                writer.WriteInt64(unionId);
            }

            if (!string.IsNullOrEmpty(unionName)) 
            {
                writer.WriteTag(26);
                writer.WriteString(unionName);
            }

            if (starCount != 0) 
            {
                writer.WriteTag(32);
                writer.WriteInt32(starCount);
            }

            if (originStarCount != 0) 
            {
                writer.WriteTag(40);
                writer.WriteInt32(originStarCount);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            serverId = 0;
            unionId = 0;
            unionName = "";
            starCount = 0;
            originStarCount = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0) 
            {
                // Fields may arrive in any order. A repeated tag overwrites the earlier value, and
                // unknown tags are skipped, so a message with extra fields still decodes.
                switch (tag) 
                {
                    case 8: 
                        serverId = reader.ReadInt32();
                        break;
                    case 16: 
                        unionId = reader.ReadInt64();
                        break;
                    case 26: 
                        unionName = reader.ReadString();
                        break;
                    case 32: 
                        starCount = reader.ReadInt32();
                        break;
                    case 40: 
                        originStarCount = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            serverId = 0;
            unionId = 0;
            unionName = "";
            starCount = 0;
            originStarCount = 0;
        }
    }
}
