/*
 * Request assigning an item ID to a donation slot for a player, answered by UnionSetDonateItemAck.
 * The field numbers differ from the ack: here the player ID is field 1, the slot field 2 (tag 16)
 * and the item field 3 (tag 24), while the ack uses 1 for the slot and 2 for the item.
 */
using GARBEZO.Google.Protobuf;

//// 请求联盟赠送，设定赠送物品

namespace alteria
{
    [ResponseType("UnionSetDonateItemAck")]
    public sealed class UnionSetDonateItemReq : IRequest
    {
        public long playerID { get; set; }

        public int donateSlot { get; set; }

        public int donateItemID { get; set; }

        public void Encode(CodedOutputStream writer)

        {

            // Zero values are skipped, matching the resets in Decode and Reset.
            if (playerID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.playerID);
            }
            if (donateSlot != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(this.donateSlot);
            }
            if (donateItemID != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt32(this.donateItemID);
            }

        }

        public void Decode(CodedInputStream reader)
        {

            this.playerID = 0L;
            this.donateSlot = 0;
            this.donateItemID = 0;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                switch (num)
                {
                    case 8u:
                        playerID = reader.ReadInt64();
                        break;
                    case 16u:
                        donateSlot = reader.ReadInt32();
                        break;
                    case 24u:
                        donateItemID = reader.ReadInt32();
                        break;
                    // Unknown tags are skipped, so added fields do not stop the decode.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }


        }

        public void Reset()
        {
            this.playerID = 0L;
            this.donateSlot = 0;
            this.donateItemID = 0;

        }

    }

}
