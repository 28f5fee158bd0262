/*
 * Serializes a request with an activity id, player id, union id and server id as fields 1 to 4,
 * each written only when nonzero. Decode zeroes all four first and then reads tags until ReadTag
 * returns 0, so a field left out by Encode comes back as 0, and unknown tags are skipped.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// The response type is given as a plain string that the compiler does not check.
    /// </summary>
    [ResponseTypeAttribute("PullCrossKvkActivityDetailInfoAck")]
    public sealed class PullCrossKvkActivityDetailInfoReq : IRequest
    {
        public Int64 activityID { get; set; }
        public Int64 playerID { get; set; }
        public Int64 unionID { get; set; }
        public Int32 serverID { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        if (activityID != 0) {
            writer.WriteTag(8);
            writer.WriteInt64(activityID);
        }
        if (playerID != 0) {
            writer.WriteTag(16);
            writer.WriteInt64(playerID);
        }
        if (unionID != 0) {
            writer.WriteTag(24);
            writer.WriteInt64(unionID);
        }
        // serverID is 32-bit while the other ids are 64-bit. Tag 32 is field 4 as a varint, read
        // back with ReadInt32.
        if (serverID != 0) {
            writer.WriteTag(32);
            writer.WriteInt32(serverID);
        }
    }

    public void Decode(CodedInputStream reader)
    {
        activityID = 0;
        playerID = 0;
        unionID = 0;
        serverID = 0;
        uint __tag;
        while ((__tag = reader.ReadTag()) != 0) {
            switch (__tag) {
                case 8: {
                    activityID = reader.ReadInt64();
                    break;
                }
                case 16: {
                    playerID = reader.ReadInt64();
                    break;
                }
                case 24: {
                    unionID = reader.ReadInt64();
                    break;
                }
                case 32: {
                    serverID = reader.ReadInt32();
                    break;
                }
                default:
                    reader.SkipLastField();
                    break;
            }
        }
    }

    public void Reset()
    {
        activityID = 0;
        playerID = 0;
        unionID = 0;
        serverID = 0;
    }
    

    }
}
