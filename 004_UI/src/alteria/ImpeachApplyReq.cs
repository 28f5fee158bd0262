/*
 * Request to start an impeachment, holding one player ID as field 1. The ResponseType attribute
 * pairs it with ImpeachApplyAck, and Encode, Decode and Reset all treat 0 as the empty value.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;
/// <summary>
/// 发起弹劾请求
/// </summary>

namespace alteria
{
    [ResponseType("ImpeachApplyAck")]
    public sealed class ImpeachApplyReq : IRequest
    {
        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            // Tag 8 is field 1 with varint wire type (1 << 3 | 0). An ID of 0 is not written.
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
                switch (num)
                {
                    case 8u:
                        playerID = reader.ReadInt64();
                        break;
                    default:
                        // Unknown tags are skipped, so a message with extra fields still decodes.
                        reader.SkipLastField();
                        break;
                }
            }


        }

        public void Reset()
        {

            this.playerID = 0L;


        }


    }

}
