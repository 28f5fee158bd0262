/*
 * Withdraw request holding one player ID as field 1 (tag 8 = 1 << 3 with varint wire type), paired
 * with ImpeachWithdrawAck.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;

/// <summary>
/// 撤回弹劾请求
/// </summary>

namespace alteria
{
    [ResponseType("ImpeachWithdrawAck")]
    public sealed class ImpeachWithdrawReq : IRequest
    {
        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            // A zero ID is left out and decodes back to 0 because Decode resets it first.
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
                    // Any other tag is skipped.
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
