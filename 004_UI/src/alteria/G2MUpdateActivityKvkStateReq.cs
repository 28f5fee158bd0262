/*
 * Serializes a request with two ids, a KvkBattleState, an int hour value and a second activity id,
 * each written only when it is not at its default. Decode sets every field to its default and then
 * fills in whichever of tags 8, 16, 24, 32 and 40 appear, so a field that Encode skipped reads
 * back unchanged.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// The response type is named by a plain string, which the compiler does not check against the
    /// G2MUpdateActivityKvkStateAck class.
    /// </summary>
    [ResponseTypeAttribute("G2MUpdateActivityKvkStateAck")]
    public sealed class G2MUpdateActivityKvkStateReq : IRequest
    {
        public Int64 activityId { get; set; }
        public Int64 sceneId { get; set; }
        public KvkBattleState status { get; set; }
        public Int32 voteOpenHour { get; set; }
        public Int64 relativeScoreActivityID { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        if (activityId != 0) {
            writer.WriteTag(8);
            writer.WriteInt64(activityId);
        }
        if (sceneId != 0) {
            writer.WriteTag(16);
            writer.WriteInt64(sceneId);
        }
        // Preview is treated as the default and never written. Decode and Reset both fall back to
        // Preview, so it survives a round trip.
        if (status != KvkBattleState.Preview) {
            writer.WriteTag(24);
            writer.WriteEnum((Int32)status);
        }
        if (voteOpenHour != 0) {
            writer.WriteTag(32);
            writer.WriteInt32(voteOpenHour);
        }
        if (relativeScoreActivityID != 0) {
            writer.WriteTag(40);
            writer.WriteInt64(relativeScoreActivityID);
        }
    }

    public void Decode(CodedInputStream reader)
    {
        activityId = 0;
        sceneId = 0;
        status = KvkBattleState.Preview;
        voteOpenHour = 0;
        relativeScoreActivityID = 0;
        uint __tag;
        while ((__tag = reader.ReadTag()) != 0) {
            switch (__tag) {
                case 8: {
                    activityId = reader.ReadInt64();
                    break;
                }
                case 16: {
                    sceneId = reader.ReadInt64();
                    break;
                }
                case 24: {
                    // The cast accepts any int, so an enum number that KvkBattleState does not
                    // define is stored as is rather than rejected.
                    status = (KvkBattleState)reader.ReadEnum();
                    break;
                }
                case 32: {
                    voteOpenHour = reader.ReadInt32();
                    break;
                }
                case 40: {
                    relativeScoreActivityID = reader.ReadInt64();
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
        sceneId = 0;
        status = KvkBattleState.Preview;
        voteOpenHour = 0;
        relativeScoreActivityID = 0;
    }
    

    }
}
