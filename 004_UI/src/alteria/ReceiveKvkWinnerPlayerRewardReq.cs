/*
 * Serializes a request holding only an activity id as field 1, omitted when zero. Decode sets the
 * id to 0 first, so an empty body yields 0.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// ReceiveKvkWinnerPlayerRewardAck is named as the reply type through a string the compiler
    /// does not verify.
    /// </summary>
    [ResponseTypeAttribute("ReceiveKvkWinnerPlayerRewardAck")]
    public sealed class ReceiveKvkWinnerPlayerRewardReq : IRequest
    {
        public Int64 activityId { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        if (activityId != 0) {
            writer.WriteTag(8);
            writer.WriteInt64(activityId);
        }
    }

    public void Decode(CodedInputStream reader)
    {
        activityId = 0;
        uint __tag;
        while ((__tag = reader.ReadTag()) != 0) {
            switch (__tag) {
                case 8: {
                    activityId = reader.ReadInt64();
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
        activityId = 0;
    }
    

    }
}
