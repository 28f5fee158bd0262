/*
 * Request to change the displayed hero on one furniture item. It sends the furniture's 64-bit ID
 * as field 1 and the hero ID as field 2, each omitted when zero, and names
 * ChangeFurnitureDisplayHeroAck as its reply.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// 请求更改展示英雄
    /// </summary>
	[ResponseType("ChangeFurnitureDisplayHeroAck")]
    public sealed class ChangeFurnitureDisplayHeroReq: IRequest {
        /// <summary>
        /// 家具的唯一id
        /// </summary>
                public long furnitureId { get; set; }
        /// <summary>
        /// 展示角色的ID
        /// </summary>
                public int showHeroId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if(furnitureId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(furnitureId);
            }
            // A zero hero ID is not sent at all, so the receiver cannot tell it apart from a
            // missing field.
            if(showHeroId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(showHeroId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Both fields reset to zero before reading, so absent fields decode as zero.
            furnitureId = 0L;
            showHeroId = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8:
                    furnitureId = reader.ReadInt64();
                    break;
                case 16:
                    showHeroId = reader.ReadInt32();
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
            showHeroId = 0;
        }
    }
}
