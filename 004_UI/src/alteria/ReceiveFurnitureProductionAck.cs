/*
 * Reply to collecting a furniture item's output, carrying an error code, the 64-bit furniture ID
 * and the updated Furniture as a nested message. ID is field 1 (tag 8). The Furniture is field 2
 * (tag 18) and is written through Furniture.Encode inside a start/end pair only when it is
 * non-null.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class ReceiveFurnitureProductionAck: IResponse {
        /// <summary>
        /// 错误码 ErrorCode
        /// </summary>
                public int errCode { get; set; }
        /// <summary>
        /// 家具ID
        /// </summary>
                public long ID { get; set; }
        /// <summary>
        /// 家具
        /// </summary>
                public Furniture furniture { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(ID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(ID);
            }
            if(furniture != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if(furniture != null)
                {
                    furniture.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Clears all three fields first and skips unknown tags, so absent fields come back as zero
        /// or null.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            ID = 0L;
            furniture = null;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 8:
                    ID = reader.ReadInt64();
                    break;
                case 18:
                {
                    // Created before ReadMessageStart is checked, so a false result leaves a blank
                    // Furniture, not null.
                    furniture = new Furniture();
                    if(!reader.ReadMessageStart())
                    {
                        break;
                    }
                    furniture.Decode(reader);
                    reader.ReadMessageEnd(false);
                    break;
                }
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
            ID = 0L;
            furniture = null;
        }
    }
}
