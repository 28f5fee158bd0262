/*
 * Vote request pairing a player ID (field 1) with an ImpeachVoteType (field 2, enum varint),
 * answered by ImpeachVoteAck. Encode skips default values and Decode starts from the same
 * defaults, so 0 and None are never sent explicitly.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;
/// <summary>
/// 弹劾投票请求
/// </summary>

namespace alteria
{
    [ResponseType("ImpeachVoteAck")]
    public sealed class ImpeachVoteReq : IRequest
    {
        public long playerID { get; set; }

        public ImpeachVoteType voteType { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (playerID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.playerID);
            }
            // None is the enum's default, and any other value is written as its int.
            if (voteType != ImpeachVoteType.None)
            {
                writer.WriteTag(16u);
                writer.WriteEnum((int)this.voteType);
            }
        }

        public void Decode(CodedInputStream reader)
        {

            this.playerID = 0L;

            this.voteType = ImpeachVoteType.None;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                switch (num)
                {
                    case 8u:
                        playerID = reader.ReadInt64();
                        break;
                    case 16u:
                        // The int that is read is cast straight to ImpeachVoteType, so a number
                        // with no named member is kept as that raw value.
                        voteType = (ImpeachVoteType)reader.ReadEnum();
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
            this.voteType = ImpeachVoteType.None;

        }

    }

}
