/*
 * Serializes a response carrying an error code, an activity id, two winner ids and a map from int
 * to int. Encode writes errCode first under tag 8032, then fields 1 to 3 as varints, then each map
 * pair as a tag-34 nested message. Any zero scalar is omitted. Decode zeroes every field and
 * clears the map, then reads tags until ReadTag returns 0, skipping tags it does not know.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class G2MUpdateActivityKvkStateAck : IResponse
    {
        public Int32 errCode { get; set; }
        public Int64 activityId { get; set; }
        public Int64 winnerPlayerID { get; set; }
        public Int64 winnerUnionID { get; set; }
        /// <summary>
        /// The setter is private, so this dictionary instance stays fixed and is refilled in place
        /// by Decode.
        /// </summary>
        public Dictionary<int, int> serverRanks { get; private set; } = new Dictionary<int, int>();

    public void Encode(CodedOutputStream writer)
    {
        if (errCode != 0) {
            // In the protobuf tag layout (field << 3 | wire type), 8032 is field 1004 with wire
            // type 0. It is written before field 1, but Decode accepts it in any position.
            writer.WriteTag(8032);
            writer.WriteInt32(errCode);
        }
        if (activityId != 0) {
            writer.WriteTag(8);
            writer.WriteInt64(activityId);
        }
        if (winnerPlayerID != 0) {
            writer.WriteTag(16);
            writer.WriteInt64(winnerPlayerID);
        }
        if (winnerUnionID != 0) {
            writer.WriteTag(24);
            writer.WriteInt64(winnerUnionID);
        }
        foreach (var __pair in serverRanks) {
            // Tag 34 is field 4 with wire type 2, a length-delimited entry. Inside it, the key and
            // value are fields 1 and 2, and either is omitted when 0; for example, the pair (5, 0)
            // writes only the key.
            writer.WriteTag(34);
            writer.WriteMessageStart();
            if (__pair.Key != 0) {
                writer.WriteTag(8);
                writer.WriteInt32(__pair.Key);
            }
            if (__pair.Value != 0) {
                writer.WriteTag(16);
                writer.WriteInt32(__pair.Value);
            }
            writer.WriteMessageEnd();
        }
    }

    public void Decode(CodedInputStream reader)
    {
        errCode = 0;
        activityId = 0;
        winnerPlayerID = 0;
        winnerUnionID = 0;
        // Resetting before reading matters because absent fields mean their defaults; without it,
        // a reused instance would keep values from an earlier message.
        serverRanks.Clear();
        uint __tag;
        while ((__tag = reader.ReadTag()) != 0) {
            switch (__tag) {
                case 8032: {
                    errCode = reader.ReadInt32();
                    break;
                }
                case 8: {
                    activityId = reader.ReadInt64();
                    break;
                }
                case 16: {
                    winnerPlayerID = reader.ReadInt64();
                    break;
                }
                case 24: {
                    winnerUnionID = reader.ReadInt64();
                    break;
                }
                case 34: {
                    if (reader.ReadMessageStart()) {
                        var __key = 0;
                        var __value = 0;
                        uint __pairTag;
                        while ((__pairTag = reader.ReadTag()) != 0) {
                            switch (__pairTag) {
                                case 8: {
                                    __key = reader.ReadInt32();
                                    break;
                                }
                                case 16: {
                                    __value = reader.ReadInt32();
                                    break;
                                }
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Key and value both default to 0 when the entry lacks them. A repeated
                        // key makes Add throw.
                        serverRanks.Add(__key, __value);
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                default:
                    reader.SkipLastField();
                    break;
            }
        }
    }

    /// <summary>
    /// Uses the same defaults as Decode, so Reset followed by Encode writes no bytes.
    /// </summary>
    public void Reset()
    {
        errCode = 0;
        activityId = 0;
        winnerPlayerID = 0;
        winnerUnionID = 0;
        serverRanks.Clear();
    }
    

    }
}
