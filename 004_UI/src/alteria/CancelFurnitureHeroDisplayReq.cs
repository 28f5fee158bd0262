/*
 * Request to cancel a furniture hero display. It sends only the 64-bit furniture ID as protobuf
 * field 1 (tag 8) and names CancelFurnitureHeroDisplayAck as its reply.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// 请求取消店铺英雄展示
    /// </summary>
	[ResponseType("CancelFurnitureHeroDisplayAck")]
    public sealed class CancelFurnitureHeroDisplayReq: IRequest {
        /// <summary>
        ///家具id
        /// </summary>
                public long furnitureId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // A zero ID is not written, so the receiving side sees the field as absent and reads
            // zero.
            if(furnitureId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(furnitureId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            furnitureId = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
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
            furnitureId = 0L;
        }
    }
}
