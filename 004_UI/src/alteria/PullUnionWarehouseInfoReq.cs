/*
 * Request to fetch union warehouse data for one player ID, sent as field 1 and answered by
 * PullUnionWarehouseInfoAck.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;

//// 请求拉取联盟仓库信息

namespace alteria
{
    [ResponseType("PullUnionWarehouseInfoAck")]
    public sealed class PullUnionWarehouseInfoReq : IRequest
    {

        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            // Only a nonzero ID is written, and Decode resets it to 0 first so an omitted ID
            // round-trips.
            if (playerID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.playerID);
            }


        }

        public void Decode(CodedInputStream reader)
        {

            this.playerID = 0L;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                if (num == 8u)
                {
                    playerID = reader.ReadInt64();
                }
                else
                {
                    // Other fields are skipped.
                    reader.SkipLastField();
                }
            }


        }

        public void Reset()
        {

            this.playerID = 0L;


        }

    }

}
