/*
 * Response to setting a donation slot's item, echoing the slot (field 1) and item ID (field 2)
 * alongside the error code (field 1004). Encode writes the error code first, but Decode dispatches
 * by tag, so the order in the stream does not matter.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;

//// 赠送物品设定响应

namespace alteria
{
    public sealed class UnionSetDonateItemAck : IResponse
    {
        public int errCode { get; set; }

        public int donateSlot { get; set; }

        public int donateItemID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }
            // A slot of 0 is left out, so slot 0 and no slot decode the same way.
            if (donateSlot != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(this.donateSlot);
            }
            if (donateItemID != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(this.donateItemID);
            }

        }

        public void Decode(CodedInputStream reader)
        {

            this.errCode = 0;

            this.donateSlot = 0;

            this.donateItemID = 0;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                switch (num)
                {
                    case 8u:
                        donateSlot = reader.ReadInt32();
                        break;
                    case 16u:
                        donateItemID = reader.ReadInt32();
                        break;
                    default:
                        // Field 1004 is tested in the default branch. Any tag other than 8, 16 and
                        // 8032 is skipped.
                        if (num == 8032u)
                        {
                            errCode = reader.ReadInt32();
                        }
                        else
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }


        }

        public void Reset()
        {

            this.errCode = 0;
            this.donateSlot = 0;
            this.donateItemID = 0;


        }

    }

}
