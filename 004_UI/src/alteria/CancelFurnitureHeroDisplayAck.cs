/*
 * Reply to cancelling a furniture hero display, carrying an error code (field 1004) and the 64-bit
 * furniture ID (field 1), each written only when non-zero.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class CancelFurnitureHeroDisplayAck: IResponse {
        /// <summary>
        /// 错误码
        /// </summary>
                public int errCode { get; set; }
        /// <summary>
        /// Field 1 as a 64-bit varint. Zero means absent: Encode skips it and Decode defaults to
        /// it.
        /// </summary>
        public long furnitureId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(furnitureId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(furnitureId);
            }
        }

        /// <summary>
        /// Both fields are cleared before the loop, so fields missing from the input stay zero
        /// instead of keeping values from an earlier decode.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            furnitureId = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 8:
                    furnitureId = reader.ReadInt64();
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
            furnitureId = 0L;
        }
    }
}
