/*
 * Defines the request and reply messages for several activity features, each a sealed class that
 * turns its properties into protobuf-style tagged fields and reads them back. Encode skips scalars
 * holding their type default, strings that are null or empty, and nested messages that are null;
 * the playerIds list is the one field written even when empty. Decode first puts every property
 * back to the default Encode would skip, then reads tags until ReadTag returns 0, so after a round
 * trip an absent field and a default field look the same. Each IRequest class names its reply type
 * through ResponseType, and Reset restores the state Decode starts from so an instance can be
 * reused.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// M2G CalcActivityShipEquipExerciseResult 返回
    /// </summary>
    public sealed class CalcActivityShipEquipExerciseResultAck : IResponse
    {
        /// <summary>
        /// Tag: 1001, Wiretype: Varint
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: Varint
        /// </summary>
        public int sellMonsterCfgId { get; set; }
        /// <summary>
        /// Tag: 3, Wiretype: Varint
        /// </summary>
        public long leftChallengeCount { get; set; }
        /// <summary>
        /// Tag: 4, Wiretype: LengthDelimited
        /// </summary>
        public SubShipEquipExerciseData subData { get; set; }
        /// <summary>
        /// Tag: 5, Wiretype: Varint
        /// </summary>
        public int shipID { get; set; }
        /// <summary>
        /// Writes the fields with errCode first, even though its field number 1001 is the largest;
        /// Decode matches on the tag value and not on position, so this order only shapes the byte
        /// layout. Each tag is the field number shifted left three bits, ORed with the wire type (0
        /// for varint, 2 for length-delimited). For errCode that is 1001&lt;&lt;3|0 = 8008; for
        /// shipID it is 5&lt;&lt;3|0 = 40. With errCode 0, activityId 9 and every other field at
        /// its default, the output is tag 8 followed by the varint 9 and nothing else.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                writer.WriteTag(1001<<3 | 0);
                writer.WriteInt32(this.errCode);
            }

            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }

            if (this.sellMonsterCfgId != default(int))
            {
                writer.WriteTag(2<<3 | 0);
                writer.WriteInt32(this.sellMonsterCfgId);
            }

            // leftChallengeCount is a long, so it goes through WriteInt64 and is read back with
            // ReadInt64. Using the int32 calls on one side and the int64 calls on the other would
            // split the value differently between sender and receiver.
            if (this.leftChallengeCount != default(long))
            {
                writer.WriteTag(3<<3 | 0);
                writer.WriteInt64(this.leftChallengeCount);
            }

            // subData is the only nested message in this reply. When it is null nothing is
            // written, and the receiving Decode, which resets subData to null, leaves it null. Tag
            // 4<<3|2 = 34 marks field 4 as length-delimited. The nested Encode runs between
            // WriteMessageStart and WriteMessageEnd, so all of its fields form the single value of
            // field 4 and are not mixed into this message's own field list.
            if(subData != null)
            {
                writer.WriteTag(4 << 3 | 2);
                writer.WriteMessageStart();
                if(subData != null)
                {
                    subData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            if (this.shipID != default(int))
            {
                writer.WriteTag(5<<3 | 0);
                writer.WriteInt32(this.shipID);
            }
        }

        /// <summary>
        /// Clears every property before reading because Encode leaves out default values. Without
        /// this step, decoding into a reused instance would keep, for example, an old activityId of
        /// 12 when the new message carried 0 and so sent no field 1. The loop stops when ReadTag
        /// returns 0, which marks the end of the readable input.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.sellMonsterCfgId = default(int);
            this.leftChallengeCount = default(long);
            this.subData = default(SubShipEquipExerciseData);
            this.shipID = default(int);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                // The case labels are whole tags, not bare field numbers. A known field that
                // arrives with another wire type therefore matches no case; errCode sent as
                // 1001<<3|2 = 8010 would fall to the default branch and be skipped instead of
                // being read as a varint.
                switch (tag)
                {
                    case 1001<<3 | 0:
                    {
                        this.errCode = reader.ReadInt32();
                        break;
                    }

                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    case 2<<3 | 0:
                    {
                        this.sellMonsterCfgId = reader.ReadInt32();
                        break;
                    }

                    case 3<<3 | 0:
                    {
                        this.leftChallengeCount = reader.ReadInt64();
                        break;
                    }

                    // A fresh SubShipEquipExerciseData is assigned before ReadMessageStart is
                    // checked. If that call returns false, subData stays as an empty instance
                    // rather than null. The nested Decode and the closing ReadMessageEnd run only
                    // when it returns true, and they stay paired inside that branch. If field 4
                    // appears twice, the second occurrence replaces the first object; the two are
                    // not merged.
                    case 4<<3 | 2:
                    {
                        this.subData = new SubShipEquipExerciseData();
                        if(reader.ReadMessageStart())
                        {
                            this.subData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    case 5<<3 | 0:
                    {
                        this.shipID = reader.ReadInt32();
                        break;
                    }

                    // Field numbers this class does not list are consumed by SkipLastField.
                    // Without this, the next ReadTag would start inside the bytes of the unread
                    // value. It also lets a sender include fields this reader does not know
                    // without breaking decoding.
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the same defaults that Decode begins with. subData is cleared by dropping the
        /// reference, not by resetting the nested object, so any other holder of that object keeps
        /// its contents.
        /// </summary>
        public void Reset()
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.sellMonsterCfgId = default(int);
            this.leftChallengeCount = default(long);
            this.subData = default(SubShipEquipExerciseData);
            this.shipID = default(int);
        }
    }


    /// <summary>
    /// 拼图任务完成
    /// </summary>
    [ResponseType(nameof(ActivityPuzzleTaskFinishAck))]
    public sealed class ActivityPuzzleTaskFinishReq : IRequest
    {
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: Varint
        /// </summary>
        public int taskCfgID { get; set; }
        /// <summary>
        /// Both fields are optional on the wire. A request with activityId 0 and taskCfgID 0
        /// encodes to zero bytes, and the receiver's Decode rebuilds exactly that state. With
        /// activityId 4 and taskCfgID 2, the output is tag 8, value 4, then tag 16, value 2.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }

            if (this.taskCfgID != default(int))
            {
                writer.WriteTag(2<<3 | 0);
                writer.WriteInt32(this.taskCfgID);
            }
        }

        /// <summary>
        /// This request has no errCode case. A tag of 8008 arriving here is skipped by the default
        /// branch, like any other unknown field.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.activityId = default(long);
            this.taskCfgID = default(int);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    case 2<<3 | 0:
                    {
                        this.taskCfgID = reader.ReadInt32();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns both fields to 0, which matches an instance that has just been constructed.
        /// </summary>
        public void Reset()
        {
            this.activityId = default(long);
            this.taskCfgID = default(int);
        }
    }


    /// <summary>
    /// Reply named by the ResponseType attribute on ActivityPuzzleTaskFinishReq. It echoes
    /// activityId and taskCfgID and adds errCode on field 1001, a number apart from the payload
    /// fields 1 and 2.
    /// </summary>
    public sealed class ActivityPuzzleTaskFinishAck : IResponse
    {
        /// <summary>
        /// Tag: 1001, Wiretype: Varint
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: Varint
        /// </summary>
        public int taskCfgID { get; set; }
        /// <summary>
        /// errCode is written only when it is nonzero. A reply with errCode 0 therefore carries no
        /// error field, and the decoder gets 0 back from its reset default. Example: errCode 0,
        /// activityId 7, taskCfgID 3 writes tag 8 with 7, then tag 16 with 3.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                writer.WriteTag(1001<<3 | 0);
                writer.WriteInt32(this.errCode);
            }

            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }

            if (this.taskCfgID != default(int))
            {
                writer.WriteTag(2<<3 | 0);
                writer.WriteInt32(this.taskCfgID);
            }
        }

        /// <summary>
        /// Fields may arrive in any order. If a scalar tag repeats, the last value wins, because
        /// each case simply overwrites the property.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.taskCfgID = default(int);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1001<<3 | 0:
                    {
                        this.errCode = reader.ReadInt32();
                        break;
                    }

                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    case 2<<3 | 0:
                    {
                        this.taskCfgID = reader.ReadInt32();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears all three fields, so a reused reply does not report a previous errCode.
        /// </summary>
        public void Reset()
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.taskCfgID = default(int);
        }
    }



    /// <summary>
    /// G2M CalcActivityShipEquipExerciseResult
    /// </summary>
    [ResponseType(nameof(M2GCalcActivityShipEquipExerciseResultAck))]
    public sealed class M2GCalcActivityShipEquipExerciseResultReq : IRequest
    {
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: LengthDelimited
        /// </summary>
        public ReplayInfos replayInfos { get; set; }
        /// <summary>
        /// Tag: 3, Wiretype: Varint
        /// </summary>
        public int challengeCount { get; set; }
        /// <summary>
        /// Tag: 4, Wiretype: Varint
        /// </summary>
        public int totalChallengeCount { get; set; }
        /// <summary>
        /// Tag: 5, Wiretype: Varint
        /// </summary>
        public int guaranteedCount { get; set; }
        /// <summary>
        /// replayInfos is written as nested field 2 (tag 2&lt;&lt;3|2 = 18), between activityId and
        /// the counters. The three counters are int32 varints with tags 24, 32 and 40, and each is
        /// left out at 0. A challengeCount of 0 is therefore indistinguishable from one that was
        /// never set.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }

            if(replayInfos != null)
            {
                writer.WriteTag(2 << 3 | 2);
                writer.WriteMessageStart();
                if(replayInfos != null)
                {
                    replayInfos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            if (this.challengeCount != default(int))
            {
                writer.WriteTag(3<<3 | 0);
                writer.WriteInt32(this.challengeCount);
            }

            if (this.totalChallengeCount != default(int))
            {
                writer.WriteTag(4<<3 | 0);
                writer.WriteInt32(this.totalChallengeCount);
            }

            if (this.guaranteedCount != default(int))
            {
                writer.WriteTag(5<<3 | 0);
                writer.WriteInt32(this.guaranteedCount);
            }
        }

        /// <summary>
        /// Resets replayInfos to null along with the counters. If field 2 is absent from the input,
        /// no stale replay object from an earlier decode stays attached.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.activityId = default(long);
            this.replayInfos = default(ReplayInfos);
            this.challengeCount = default(int);
            this.totalChallengeCount = default(int);
            this.guaranteedCount = default(int);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    // Same pattern as the other nested fields. The new ReplayInfos is created
                    // first, and it is filled only when ReadMessageStart returns true. If that
                    // call returns false, the property is an empty object, not null.
                    case 2<<3 | 2:
                    {
                        this.replayInfos = new ReplayInfos();
                        if(reader.ReadMessageStart())
                        {
                            this.replayInfos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    case 3<<3 | 0:
                    {
                        this.challengeCount = reader.ReadInt32();
                        break;
                    }

                    case 4<<3 | 0:
                    {
                        this.totalChallengeCount = reader.ReadInt32();
                        break;
                    }

                    case 5<<3 | 0:
                    {
                        this.guaranteedCount = reader.ReadInt32();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Drops the replayInfos reference and zeroes the three counters, giving the state Decode
        /// starts from.
        /// </summary>
        public void Reset()
        {
            this.activityId = default(long);
            this.replayInfos = default(ReplayInfos);
            this.challengeCount = default(int);
            this.totalChallengeCount = default(int);
            this.guaranteedCount = default(int);
        }
    }


    /// <summary>
    /// Reply named by the ResponseType attribute on M2GCalcActivityShipEquipExerciseResultReq.
    /// Besides errCode and activityId it returns finishNum, seed and skillTriggerGuaranteed, all
    /// written as varints.
    /// </summary>
    public sealed class M2GCalcActivityShipEquipExerciseResultAck : IResponse
    {
        /// <summary>
        /// Tag: 1001, Wiretype: Varint
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: Varint
        /// </summary>
        public int finishNum { get; set; }
        /// <summary>
        /// Tag: 3, Wiretype: Varint
        /// </summary>
        public int seed { get; set; }
        /// <summary>
        /// Tag: 4, Wiretype: Varint
        /// </summary>
        public bool skillTriggerGuaranteed { get; set; }
        /// <summary>
        /// skillTriggerGuaranteed is written only when true, under tag 4&lt;&lt;3|0 = 32. A false
        /// value produces no bytes, and Decode's reset to default(bool) supplies false on the other
        /// side. A seed of 0 is likewise left out and decodes as 0, so a zero seed cannot be told
        /// apart from a missing one.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                writer.WriteTag(1001<<3 | 0);
                writer.WriteInt32(this.errCode);
            }

            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }

            if (this.finishNum != default(int))
            {
                writer.WriteTag(2<<3 | 0);
                writer.WriteInt32(this.finishNum);
            }

            if (this.seed != default(int))
            {
                writer.WriteTag(3<<3 | 0);
                writer.WriteInt32(this.seed);
            }

            if (this.skillTriggerGuaranteed != default(bool))
            {
                writer.WriteTag(4<<3 | 0);
                writer.WriteBool(this.skillTriggerGuaranteed);
            }
        }

        /// <summary>
        /// The bool is read with ReadBool from a varint field. The int and long fields use the read
        /// call that matches the write call in Encode: ReadInt32 for finishNum and seed, ReadInt64
        /// for activityId.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.finishNum = default(int);
            this.seed = default(int);
            this.skillTriggerGuaranteed = default(bool);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1001<<3 | 0:
                    {
                        this.errCode = reader.ReadInt32();
                        break;
                    }

                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    case 2<<3 | 0:
                    {
                        this.finishNum = reader.ReadInt32();
                        break;
                    }

                    case 3<<3 | 0:
                    {
                        this.seed = reader.ReadInt32();
                        break;
                    }

                    case 4<<3 | 0:
                    {
                        this.skillTriggerGuaranteed = reader.ReadBool();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Puts errCode, the counters, seed and the bool back to their defaults, the same state
        /// Decode starts from.
        /// </summary>
        public void Reset()
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.finishNum = default(int);
            this.seed = default(int);
            this.skillTriggerGuaranteed = default(bool);
        }
    }
    /// <summary>
    /// The reply type ActivityWishAck is given through nameof, so the attribute always holds the
    /// name of a class that exists in the code.
    /// </summary>
    [ResponseType(nameof(ActivityWishAck))]
    public sealed class ActivityWishReq : IRequest
    {
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: Varint
        /// </summary>
        public int stageId { get; set; }
        /// <summary>
        /// stageId is an int written as field 2 (tag 16). With activityId 3 and stageId 0, only tag
        /// 8 and the value 3 are written.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }

            if (this.stageId != default(int))
            {
                writer.WriteTag(2<<3 | 0);
                writer.WriteInt32(this.stageId);
            }
        }

        /// <summary>
        /// Both properties are reset first, then overwritten as their tags appear. Anything else in
        /// the input is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.activityId = default(long);
            this.stageId = default(int);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    case 2<<3 | 0:
                    {
                        this.stageId = reader.ReadInt32();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes both fields.
        /// </summary>
        public void Reset()
        {
            this.activityId = default(long);
            this.stageId = default(int);
        }
    }
    
    
    /// <summary>
    /// Reply to ActivityWishReq. It returns the same activityId and stageId pair plus errCode on
    /// field 1001.
    /// </summary>
    public sealed class ActivityWishAck : IResponse
    {
        /// <summary>
        /// Tag: 1001, Wiretype: Varint
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: Varint
        /// </summary>
        public int stageId { get; set; }
        /// <summary>
        /// Writes errCode (tag 8008), activityId (tag 8) and stageId (tag 16), each only when
        /// nonzero.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                writer.WriteTag(1001<<3 | 0);
                writer.WriteInt32(this.errCode);
            }

            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }

            if (this.stageId != default(int))
            {
                writer.WriteTag(2<<3 | 0);
                writer.WriteInt32(this.stageId);
            }
        }

        /// <summary>
        /// A reply that carries only errCode decodes with activityId and stageId at 0, because
        /// those were reset before the loop.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.stageId = default(int);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1001<<3 | 0:
                    {
                        this.errCode = reader.ReadInt32();
                        break;
                    }

                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    case 2<<3 | 0:
                    {
                        this.stageId = reader.ReadInt32();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Restores the defaults so the instance can be decoded again.
        /// </summary>
        public void Reset()
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.stageId = default(int);
        }
    }
    

    /// <summary>
    /// Implements IMessage rather than IRequest or IResponse, and has neither a ResponseType
    /// attribute nor an errCode field. Its three long fields use tags 8, 16 and 24.
    /// </summary>
    public sealed class UpdateSeaOfKingNtf : IMessage
    {
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long winnerPlayerId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: Varint
        /// </summary>
        public long endTime { get; set; }
        /// <summary>
        /// Tag: 3, Wiretype: Varint
        /// </summary>
        public long winTime { get; set; }
        /// <summary>
        /// All three values are int64 varints. A winnerPlayerId, endTime or winTime of 0 is not
        /// written, so the receiver cannot tell a zero value from an unset one.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.winnerPlayerId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.winnerPlayerId);
            }

            if (this.endTime != default(long))
            {
                writer.WriteTag(2<<3 | 0);
                writer.WriteInt64(this.endTime);
            }

            if (this.winTime != default(long))
            {
                writer.WriteTag(3<<3 | 0);
                writer.WriteInt64(this.winTime);
            }
        }

        /// <summary>
        /// Resets all three longs, then fills whichever of tags 8, 16 and 24 are present. Other
        /// tags are skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.winnerPlayerId = default(long);
            this.endTime = default(long);
            this.winTime = default(long);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1<<3 | 0:
                    {
                        this.winnerPlayerId = reader.ReadInt64();
                        break;
                    }

                    case 2<<3 | 0:
                    {
                        this.endTime = reader.ReadInt64();
                        break;
                    }

                    case 3<<3 | 0:
                    {
                        this.winTime = reader.ReadInt64();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes the three fields.
        /// </summary>
        public void Reset()
        {
            this.winnerPlayerId = default(long);
            this.endTime = default(long);
            this.winTime = default(long);
        }
    }
    
    /// <summary>
    /// 修改跨服赛区名
    /// </summary>
    [ResponseType(nameof(ChangeServerNameAck))]
    public sealed class ChangeServerNameReq : IRequest
    {
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: LengthDelimited
        /// </summary>
        public string name { get; set; } = "";
        /// <summary>
        /// name is a string, so it is checked with IsNullOrEmpty. Both null and "" skip field 2
        /// (tag 2&lt;&lt;3|2 = 18). Because the property starts as "" and Decode resets it to "", a
        /// null set by a caller comes back as "" after a round trip.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }

            if (!string.IsNullOrEmpty(this.name))
            {
                writer.WriteTag(2<<3 | 2);
                writer.WriteString(this.name);
            }
        }

        /// <summary>
        /// name is reset to "" rather than to default(string). It stays non-null after decoding
        /// even when field 2 is absent. ReadString reads the length-delimited value of tag 18 as a
        /// string.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.activityId = default(long);
            this.name = "";
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    case 2<<3 | 2:
                    {
                        this.name = reader.ReadString();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets name back to "", not null, matching its initializer and Decode.
        /// </summary>
        public void Reset()
        {
            this.activityId = default(long);
            this.name = "";
        }
    }
    
    
    /// <summary>
    /// Reply to ChangeServerNameReq. It returns name together with changeNameCount and
    /// lastChangeNameTs, and name follows the same null and empty rule as in the request.
    /// </summary>
    public sealed class ChangeServerNameAck : IResponse
    {
        /// <summary>
        /// Tag: 1001, Wiretype: Varint
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: LengthDelimited
        /// </summary>
        public string name { get; set; } = "";
        /// <summary>
        /// Tag: 3, Wiretype: Varint
        /// </summary>
        public int changeNameCount { get; set; }
        /// <summary>
        /// Tag: 4, Wiretype: Varint
        /// </summary>
        public long lastChangeNameTs { get; set; }
        /// <summary>
        /// Writes in the order errCode, activityId, name, changeNameCount, lastChangeNameTs. Each
        /// is left out at its default, and name is left out when null or empty. A reply with only
        /// changeNameCount 2 set writes tag 24 and the value 2.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                writer.WriteTag(1001<<3 | 0);
                writer.WriteInt32(this.errCode);
            }

            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }

            if (!string.IsNullOrEmpty(this.name))
            {
                writer.WriteTag(2<<3 | 2);
                writer.WriteString(this.name);
            }

            if (this.changeNameCount != default(int))
            {
                writer.WriteTag(3<<3 | 0);
                writer.WriteInt32(this.changeNameCount);
            }

            if (this.lastChangeNameTs != default(long))
            {
                writer.WriteTag(4<<3 | 0);
                writer.WriteInt64(this.lastChangeNameTs);
            }
        }

        /// <summary>
        /// name is the only field here reset to a non-default value (""). Every other property goes
        /// back to 0 before the loop.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.name = "";
            this.changeNameCount = default(int);
            this.lastChangeNameTs = default(long);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1001<<3 | 0:
                    {
                        this.errCode = reader.ReadInt32();
                        break;
                    }

                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    case 2<<3 | 2:
                    {
                        this.name = reader.ReadString();
                        break;
                    }

                    case 3<<3 | 0:
                    {
                        this.changeNameCount = reader.ReadInt32();
                        break;
                    }

                    case 4<<3 | 0:
                    {
                        this.lastChangeNameTs = reader.ReadInt64();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same defaults as Decode, with name set to "".
        /// </summary>
        public void Reset()
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.name = "";
            this.changeNameCount = default(int);
            this.lastChangeNameTs = default(long);
        }
    }
    
    
    /// <summary>
    /// 领取超值特卖每日免费礼包
    /// </summary>
    [ResponseType(nameof(ReceiveActivityDailyFreeRewardAck))]
    public sealed class ReceiveActivityDailyFreeRewardReq : IRequest
    {
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// The only field is activityId. With activityId 0 the request encodes to an empty body.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }
        }

        /// <summary>
        /// Any tag other than 8 is skipped, so this loop only ever stores activityId.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.activityId = default(long);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets activityId back to 0.
        /// </summary>
        public void Reset()
        {
            this.activityId = default(long);
        }
    }
    
    
    /// <summary>
    /// Reply carrying only errCode and activityId. A reply with both at 0 encodes to zero bytes.
    /// </summary>
    public sealed class ReceiveActivityDailyFreeRewardAck : IResponse
    {
        /// <summary>
        /// Tag: 1001, Wiretype: Varint
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// errCode goes first under tag 8008, then activityId under tag 8. Each is left out when 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                writer.WriteTag(1001<<3 | 0);
                writer.WriteInt32(this.errCode);
            }

            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }
        }

        /// <summary>
        /// Reads tags 8008 and 8 and skips everything else.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = default(int);
            this.activityId = default(long);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1001<<3 | 0:
                    {
                        this.errCode = reader.ReadInt32();
                        break;
                    }

                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes both fields.
        /// </summary>
        public void Reset()
        {
            this.errCode = default(int);
            this.activityId = default(long);
        }
    }
    
    
    /// <summary>
    /// 领取超值特卖满老6额外奖励
    /// </summary>
    [ResponseType(nameof(ReceiveActivityHeroUpRewardAck))]
    public sealed class ReceiveActivityHeroUpRewardReq : IRequest
    {
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Same single-field layout as the daily free reward request: activityId on tag 8, left out
        /// when 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }
        }

        /// <summary>
        /// Resets activityId, then keeps the value of the last tag 8 it reads.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.activityId = default(long);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets activityId back to 0.
        /// </summary>
        public void Reset()
        {
            this.activityId = default(long);
        }
    }
    
    
    /// <summary>
    /// Reply that adds stage on field 2 (tag 16) to errCode and activityId. A stage of 0 is not
    /// written and decodes as 0.
    /// </summary>
    public sealed class ReceiveActivityHeroUpRewardAck : IResponse
    {
        /// <summary>
        /// Tag: 1001, Wiretype: Varint
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: Varint
        /// </summary>
        public int stage { get; set; }
        /// <summary>
        /// Writes errCode, activityId and stage in that order, each only when nonzero.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                writer.WriteTag(1001<<3 | 0);
                writer.WriteInt32(this.errCode);
            }

            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }

            if (this.stage != default(int))
            {
                writer.WriteTag(2<<3 | 0);
                writer.WriteInt32(this.stage);
            }
        }

        /// <summary>
        /// Resets all three properties before reading, so a reply without field 2 leaves stage at
        /// 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.stage = default(int);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1001<<3 | 0:
                    {
                        this.errCode = reader.ReadInt32();
                        break;
                    }

                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    case 2<<3 | 0:
                    {
                        this.stage = reader.ReadInt32();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes errCode, activityId and stage.
        /// </summary>
        public void Reset()
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.stage = default(int);
        }
    }
    
    /// <summary>
    /// 五子连珠玩法-裤子藏在哪个笼子
    /// </summary>
    [ResponseType(nameof(ActivityUnderpantsGuessAck))]
    public sealed class ActivityUnderpantsGuessReq : IRequest
    {
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: Varint
        /// </summary>
        public int subId { get; set; }
        /// <summary>
        /// subId is an int on field 2 (tag 16). A subId of 0 is left out, so the receiver reads 0
        /// both for an explicit 0 and for a missing field.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }

            if (this.subId != default(int))
            {
                writer.WriteTag(2<<3 | 0);
                writer.WriteInt32(this.subId);
            }
        }

        /// <summary>
        /// Resets activityId and subId, then reads tags 8 and 16. Other tags are skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.activityId = default(long);
            this.subId = default(int);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    case 2<<3 | 0:
                    {
                        this.subId = reader.ReadInt32();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes both fields.
        /// </summary>
        public void Reset()
        {
            this.activityId = default(long);
            this.subId = default(int);
        }
    }
    
    
    /// <summary>
    /// Reply echoing activityId and subId, with errCode added on field 1001.
    /// </summary>
    public sealed class ActivityUnderpantsGuessAck : IResponse
    {
        /// <summary>
        /// Tag: 1001, Wiretype: Varint
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: Varint
        /// </summary>
        public int subId { get; set; }
        /// <summary>
        /// Writes errCode (8008), activityId (8) and subId (16), each skipped when 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                writer.WriteTag(1001<<3 | 0);
                writer.WriteInt32(this.errCode);
            }

            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }

            if (this.subId != default(int))
            {
                writer.WriteTag(2<<3 | 0);
                writer.WriteInt32(this.subId);
            }
        }

        /// <summary>
        /// Each case overwrites its property, so a repeated tag keeps the last value read.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.subId = default(int);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1001<<3 | 0:
                    {
                        this.errCode = reader.ReadInt32();
                        break;
                    }

                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    case 2<<3 | 0:
                    {
                        this.subId = reader.ReadInt32();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears errCode, activityId and subId.
        /// </summary>
        public void Reset()
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.subId = default(int);
        }
    }
    
    
    /// <summary>
    /// 五子连珠玩法-领取裤子
    /// </summary>
    [ResponseType(nameof(ActivityUnderpantsReceiveFinalRewardAck))]
    public sealed class ActivityUnderpantsReceiveFinalRewardReq : IRequest
    {
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Single-field request: activityId under tag 8, left out when 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }
        }

        /// <summary>
        /// Keeps only tag 8 and skips any other field.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.activityId = default(long);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets activityId back to 0.
        /// </summary>
        public void Reset()
        {
            this.activityId = default(long);
        }
    }
    
    
    /// <summary>
    /// Reply with just errCode and activityId, the same shape as the other reward replies in this
    /// namespace.
    /// </summary>
    public sealed class ActivityUnderpantsReceiveFinalRewardAck : IResponse
    {
        /// <summary>
        /// Tag: 1001, Wiretype: Varint
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Writes errCode before activityId. An all-zero reply produces no bytes.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                writer.WriteTag(1001<<3 | 0);
                writer.WriteInt32(this.errCode);
            }

            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }
        }

        /// <summary>
        /// Reads tags 8008 and 8 after resetting both properties.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = default(int);
            this.activityId = default(long);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1001<<3 | 0:
                    {
                        this.errCode = reader.ReadInt32();
                        break;
                    }

                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes both fields.
        /// </summary>
        public void Reset()
        {
            this.errCode = default(int);
            this.activityId = default(long);
        }
    }
    
    /// <summary>
    /// 许愿池抽奖
    /// </summary>
    [ResponseType(nameof(ActivityWishingPoolDrawAck))]
    public sealed class ActivityWishingPoolDrawReq : IRequest
    {
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: Varint
        /// </summary>
        public long playerId { get; set; }
        /// <summary>
        /// Tag: 3, Wiretype: Varint
        /// </summary>
        public int serverId { get; set; }
        /// <summary>
        /// playerId is a long written with WriteInt64 and serverId an int written with WriteInt32,
        /// both plain varints under tags 16 and 24. A serverId of 0 is left out and reads back as
        /// 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }

            if (this.playerId != default(long))
            {
                writer.WriteTag(2<<3 | 0);
                writer.WriteInt64(this.playerId);
            }

            if (this.serverId != default(int))
            {
                writer.WriteTag(3<<3 | 0);
                writer.WriteInt32(this.serverId);
            }
        }

        /// <summary>
        /// The read calls mirror Encode: ReadInt64 for activityId and playerId, ReadInt32 for
        /// serverId.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.activityId = default(long);
            this.playerId = default(long);
            this.serverId = default(int);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    case 2<<3 | 0:
                    {
                        this.playerId = reader.ReadInt64();
                        break;
                    }

                    case 3<<3 | 0:
                    {
                        this.serverId = reader.ReadInt32();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes the three fields.
        /// </summary>
        public void Reset()
        {
            this.activityId = default(long);
            this.playerId = default(long);
            this.serverId = default(int);
        }
    }
    
    
    /// <summary>
    /// Holds a repeated playerIds list, a nested drawRecord and several scalars. playerIds has a
    /// private setter and is created once, so callers fill and read the same List instance. Decode
    /// and Reset clear that list in place instead of replacing it.
    /// </summary>
    public sealed class ActivityWishingPoolDrawAck : IResponse
    {
        /// <summary>
        /// Tag: 1001, Wiretype: Varint
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// Tag: 2, Wiretype: LengthDelimited
        /// </summary>
        public List<long> playerIds { get; private set; } = new List<long>();
        /// <summary>
        /// Tag: 3, Wiretype: LengthDelimited
        /// </summary>
        public ActivityWishingPoolDrawRecord drawRecord { get; set; }
        /// <summary>
        /// Tag: 4, Wiretype: Varint
        /// </summary>
        public bool inQueue { get; set; }
        /// <summary>
        /// Tag: 5, Wiretype: Varint
        /// </summary>
        public long startTime { get; set; }
        /// <summary>
        /// Tag: 6, Wiretype: Varint
        /// </summary>
        public int step { get; set; }
        /// <summary>
        /// Tag: 7, Wiretype: Varint
        /// </summary>
        public int wishCount { get; set; }
        /// <summary>
        /// Fields go out in tag order after errCode. The list and drawRecord sit between activityId
        /// and the remaining scalars inQueue, startTime, step and wishCount.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                writer.WriteTag(1001<<3 | 0);
                writer.WriteInt32(this.errCode);
            }

            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }

            // playerIds is written unconditionally. Even an empty list emits tag 2<<3|2 = 18
            // followed by an empty frame. The ids are packed into that one frame as int64 varints
            // with no tag per element, so a list of three ids produces one tag and three varints.
            writer.WriteTag(2 << 3 | 2);
            writer.WriteMessageStart();
            foreach (var item in this.playerIds)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();

            // drawRecord is written as field 3 (tag 26) only when non-null. Its own Encode runs
            // inside the frame opened by WriteMessageStart.
            if(drawRecord != null)
            {
                writer.WriteTag(3 << 3 | 2);
                writer.WriteMessageStart();
                if(drawRecord != null)
                {
                    drawRecord.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            if (this.inQueue != default(bool))
            {
                writer.WriteTag(4<<3 | 0);
                writer.WriteBool(this.inQueue);
            }

            if (this.startTime != default(long))
            {
                writer.WriteTag(5<<3 | 0);
                writer.WriteInt64(this.startTime);
            }

            if (this.step != default(int))
            {
                writer.WriteTag(6<<3 | 0);
                writer.WriteInt32(this.step);
            }

            if (this.wishCount != default(int))
            {
                writer.WriteTag(7<<3 | 0);
                writer.WriteInt32(this.wishCount);
            }
        }

        /// <summary>
        /// Resets every property before the loop. For playerIds this means Clear, because the list
        /// is filled by appending.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = default(int);
            this.activityId = default(long);
            // Clear keeps the same list instance, so a reference obtained earlier through the
            // getter sees the newly decoded ids.
            this.playerIds.Clear();
            this.drawRecord = default(ActivityWishingPoolDrawRecord);
            this.inQueue = default(bool);
            this.startTime = default(long);
            this.step = default(int);
            this.wishCount = default(int);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1001<<3 | 0:
                    {
                        this.errCode = reader.ReadInt32();
                        break;
                    }

                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    // Reads int64 varints until ReachedLimit reports the end of the frame opened
                    // by ReadMessageStart. Ids are appended, so if field 2 appears twice in one
                    // message, first with 5 and 6 and then with 7, the list ends as 5, 6, 7. An
                    // empty frame adds nothing.
                    case 2<<3 | 2:
                    {
                        if(reader.ReadMessageStart())
                        {
                            while(!reader.ReachedLimit)
                            {
                                var x = reader.ReadInt64();
                                this.playerIds.Add(x);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    // A new ActivityWishingPoolDrawRecord is assigned before ReadMessageStart is
                    // checked. If that call returns false, drawRecord is an empty object, not
                    // null.
                    case 3<<3 | 2:
                    {
                        this.drawRecord = new ActivityWishingPoolDrawRecord();
                        if(reader.ReadMessageStart())
                        {
                            this.drawRecord.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    // inQueue arrives only when true, since Encode leaves out false. Its absence
                    // leaves the false set by the reset above.
                    case 4<<3 | 0:
                    {
                        this.inQueue = reader.ReadBool();
                        break;
                    }

                    case 5<<3 | 0:
                    {
                        this.startTime = reader.ReadInt64();
                        break;
                    }

                    case 6<<3 | 0:
                    {
                        this.step = reader.ReadInt32();
                        break;
                    }

                    case 7<<3 | 0:
                    {
                        this.wishCount = reader.ReadInt32();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Empties playerIds in place and drops the drawRecord reference, matching the state Decode
        /// starts from.
        /// </summary>
        public void Reset()
        {
            this.errCode = default(int);
            this.activityId = default(long);
            this.playerIds.Clear();
            this.drawRecord = default(ActivityWishingPoolDrawRecord);
            this.inQueue = default(bool);
            this.startTime = default(long);
            this.step = default(int);
            this.wishCount = default(int);
        }
    }
    
    
    /// <summary>
    /// Request naming PullActivityWishingPoolWishQueueAck as its reply. It carries only activityId,
    /// on tag 8.
    /// </summary>
    [ResponseType(nameof(PullActivityWishingPoolWishQueueAck))]
    public sealed class PullActivityWishingPoolWishQueueReq : IRequest
    {
        /// <summary>
        /// Tag: 1, Wiretype: Varint
        /// </summary>
        public long activityId { get; set; }
        /// <summary>
        /// With activityId 0 nothing is written, so the request body is empty.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != default(long))
            {
                writer.WriteTag(1<<3 | 0);
                writer.WriteInt64(this.activityId);
            }
        }

        /// <summary>
        /// Resets activityId, reads tag 8 and skips every other tag.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.activityId = default(long);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1<<3 | 0:
                    {
                        this.activityId = reader.ReadInt64();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets activityId back to 0.
        /// </summary>
        public void Reset()
        {
            this.activityId = default(long);
        }
    }
}
