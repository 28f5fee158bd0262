/*
 * Request carrying a player ID (field 1, tag 8) and an agree flag (field 2, tag 16) for the leader
 * choice, paired with ImpeachLeaderChooseAck. Fields equal to their defaults are left out on
 * encode and restored to those defaults at the start of Decode, so a round trip keeps both values.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;


/// <summary>
/// 弹劾如果胜利，友盟馆长的选择请求
/// </summary>

namespace alteria
{
    [ResponseType("ImpeachLeaderChooseAck")]
    public sealed class ImpeachLeaderChooseReq : IRequest
    {
        public long playerID { get; set; }
        public bool isAgree { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (playerID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.playerID);
            }
            // A false flag is never written, so Decode cannot tell an explicit false from a
            // missing field; both give false.
            if (isAgree)
            {
                writer.WriteTag(16u);
                writer.WriteBool(this.isAgree);
            }


        }

        public void Decode(CodedInputStream reader)
        {

            // Both fields are reset before reading, and the tags may arrive in any order.
            this.playerID = 0L;

            this.isAgree = false;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                switch (num)
                {
                    case 8u:
                        playerID = reader.ReadInt64();
                        break;
                    case 16u:
                        isAgree = reader.ReadBool();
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
            this.isAgree = false;


        }

    }

}
