/*
 * Defines the request and reply for buying a decoration skin, each one serialising its fields by
 * hand in protobuf wire format. Encode writes a field only when it is non-zero. Decode first
 * resets every field to zero and then overwrites whichever tags arrive, so an omitted field reads
 * back as zero. The ResponseType attribute links the request to its reply class by name string.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// 购买家具的饰品皮肤
    /// </summary>
	[ResponseType("BuyFurnitureDecorateSkinAck")]
    public sealed class BuyFurnitureDecorateSkinReq: IRequest {
        /// <summary>
        /// 皮肤ID
        /// </summary>
                public int skinID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // Field 1 with varint wire type: tag 8 is (1 << 3) | 0. A zero skin ID is left out
            // entirely.
            if(skinID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(skinID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            skinID = 0;
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop; tags may arrive in
            // any order.
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8:
                    skinID = reader.ReadInt32();
                    break;
                // Unknown tags are skipped rather than rejected, so input that carries extra
                // fields still decodes.
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        /// <summary>
        /// Restores the same defaults that Decode starts from.
        /// </summary>
        public void Reset()
        {
            skinID = 0;
        }
    }

    public sealed class BuyFurnitureDecorateSkinAck: IResponse {
        /// <summary>
        /// 错误码
        /// </summary>
                public int errCode { get; set; }
        /// <summary>
        /// 皮肤ID
        /// </summary>
                public int skinID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // Tag 8032 is field 1004 with varint wire type (1004 × 8 = 8032). It is written first,
            // but Decode accepts any order.
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(skinID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(skinID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            skinID = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8:
                    skinID = reader.ReadInt32();
                    break;
                case 8032:
                    errCode = reader.ReadInt32();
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
            skinID = 0;
        }
    }
}
