/*
 * Donation request holding a player ID (field 1, int64), an item ID (field 2, int32) and a count
 * (field 3, int64), answered by UnionDonateAck. Each field is written only when nonzero, and
 * Decode resets all three to 0 before reading, so zero and absent mean the same thing.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;

//// 请求联盟赠送资源

namespace alteria
{
    [ResponseType("UnionDonateAck")]
    public sealed class UnionDonateReq : IRequest
    {
        public long playerID { get; set; }

        public int donateItemID { get; set; }

        public long donateCount { get; set; }

        public void Encode(CodedOutputStream writer)

        {

            if (playerID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.playerID);
            }
            if (donateItemID != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(this.donateItemID);
            }
            // Tag 24 is field 3 with varint wire type. A count of 0 is not sent.
            if (donateCount != 0L)
            {
                writer.WriteTag(24u);
                writer.WriteInt64(this.donateCount);
            }

        }

        public void Decode(CodedInputStream reader)
        {

            this.playerID = 0L;

            this.donateItemID = 0;
            this.donateCount = 0L;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                // The switch accepts the three fields in any order, and any other tag is skipped.
                switch (num)
                {
                    case 8u:
                        playerID = reader.ReadInt64();
                        break;
                    case 16u:
                        donateItemID = reader.ReadInt32();
                        break;
                    case 24u:
                        donateCount = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }


        }

        public void Reset()
        {

            this.playerID = 0L;

            this.donateItemID = 0;
            this.donateCount = 0L;


        }

    }

}
