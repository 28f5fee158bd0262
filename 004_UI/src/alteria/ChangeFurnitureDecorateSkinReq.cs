/*
 * Defines the request and reply for switching a furniture item's decoration skin. Both are
 * hand-written protobuf codecs that skip zero fields when encoding and reset all fields before
 * decoding. The request sends the configuration ID, the new skin ID and the 64-bit furniture ID.
 * The reply returns an error code with the configuration ID, the furniture ID and the resulting
 * skin ID. The two classes number their shared fields differently, so tags must not be copied from
 * one class to the other.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// 请求家具换装饰品皮肤
    /// </summary>
	[ResponseType("ChangeFurnitureDecorateSkinAck")]
    public sealed class ChangeFurnitureDecorateSkinReq: IRequest {
        /// <summary>
        /// 家具的配置ID
        /// </summary>
                public int furnitureCfgID { get; set; }
        /// <summary>
        /// 皮肤ID
        /// </summary>
                public int newSkinID { get; set; }
        /// <summary>
        /// 家具ID
        /// </summary>
                public long furnitureID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // Tags 8, 16 and 24 are fields 1, 2 and 3 with varint wire type (field number × 8).
            if(furnitureCfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(furnitureCfgID);
            }
            if(newSkinID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(newSkinID);
            }
            // In the request the furniture ID is field 3 (tag 24), written with WriteInt64, and
            // the skin ID is field 2.
            if(furnitureID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(furnitureID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // All three fields are zeroed first. An empty input therefore decodes to zeros, and
            // decoding twice into the same object does not keep old values.
            furnitureCfgID = 0;
            newSkinID = 0;
            furnitureID = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8:
                    furnitureCfgID = reader.ReadInt32();
                    break;
                case 16:
                    newSkinID = reader.ReadInt32();
                    break;
                case 24:
                    furnitureID = reader.ReadInt64();
                    break;
                // Tags not listed here are skipped, so extra fields in the input do not stop the
                // decode.
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            furnitureCfgID = 0;
            newSkinID = 0;
            furnitureID = 0L;
        }
    }

    public sealed class ChangeFurnitureDecorateSkinAck: IResponse {
        /// <summary>
        /// 错误码
        /// </summary>
                public int errCode { get; set; }
        /// <summary>
        /// 家具的配置ID
        /// </summary>
                public int furnitureCfgID { get; set; }
        /// <summary>
        /// 家具ID
        /// </summary>
                public long furnitureID { get; set; }
        public int skinID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // The error code is field 1004, tag 8032 (1004 × 8), matching the other replies.
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(furnitureCfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(furnitureCfgID);
            }
            // In the reply the furniture ID is field 2 (tag 16) and the skin ID is field 3 (tag
            // 24), the reverse of the request's numbering.
            if(furnitureID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(furnitureID);
            }
            if(skinID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(skinID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            furnitureCfgID = 0;
            furnitureID = 0L;
            skinID = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 8:
                    furnitureCfgID = reader.ReadInt32();
                    break;
                case 16:
                    furnitureID = reader.ReadInt64();
                    break;
                case 24:
                    skinID = reader.ReadInt32();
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
            furnitureCfgID = 0;
            furnitureID = 0L;
            skinID = 0;
        }
    }
}
