/*
 * Reply to changing the hero shown on a furniture item, returning an error code, the 64-bit
 * furniture ID and the hero ID. Encode writes only non-zero fields, and Decode zeroes all three
 * before reading, so missing fields come back as zero. Field numbers match
 * ChangeFurnitureDisplayHeroReq (furniture ID on 1, hero ID on 2), and the error code sits on
 * field 1004.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class ChangeFurnitureDisplayHeroAck: IResponse {
        /// <summary>
        /// 错误码
        /// </summary>
                public int errCode { get; set; }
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
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // Tag 8 is field 1 as a varint, written through WriteInt64 because the ID is 64-bit.
            if(furnitureId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(furnitureId);
            }
            if(showHeroId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(showHeroId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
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
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                // Unknown fields are skipped instead of failing the decode.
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
            showHeroId = 0;
        }
    }
}
