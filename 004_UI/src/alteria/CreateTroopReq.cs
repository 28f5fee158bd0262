/*
 * Request to send out a troop, naming CreateTroopAck as its reply type. It carries a destination,
 * hero IDs, a map from soldier type to count, rally info, a ship ID, a join-rally target, two int
 * type codes, a float distance and extra numeric data, under field numbers 1 to 10 in that order.
 * Encode writes scalar and message fields only when they differ from their defaults, always writes
 * the hero list, and writes one entry block per soldier pair. Decode resets every member to those
 * defaults and then fills them from whatever tags arrive.
 */
using System.Collections.Generic;

namespace alteria
{
    [GARBEZO.Google.Protobuf.ResponseType("CreateTroopAck")]
    public sealed class CreateTroopReq : GARBEZO.Google.Protobuf.IRequest
    {
        public TargetInfoData targetInfo { get; set; } // 创建部队的目的地信息
        /// <summary>
        /// Encode and Decode pass this list through without checking the total of five named in the
        /// field comment.
        /// </summary>
        public List<long> heroIDs { get; private set; } = new List<long>(); // 英雄ID列表，长度和士兵列表数量之和应为5个
        /// <summary>
        /// Encoded as one nested entry per pair, with the key as field 1 and the count as field 2,
        /// so an empty map writes nothing under field 3.
        /// </summary>
        public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>(); // 士兵数据（key：士兵类型，value：数量）
        public TroopRallyInfo rallyInfo { get; set; } // 集结信息
        public int shipID { get; set; } // 登船ID
        public TargetInfoData joinRallyTarget { get; set; } // 加入集结的目标
        public int recommendSceneType { get; set; } // 推荐的部队类型
        public int numericEffectType { get; set; } // 部队数值效果类型
        /// <summary>
        /// Sent as a 32-bit fixed value: tag 77 is field 9 (9 &lt;&lt; 3 = 72) plus wire type 5,
        /// and it is read back with ReadFloat.
        /// </summary>
        public float distance { get; set; } // 出发时的Cos距离
        public TroopCalcNumericExtraData extraData { get; set; } // 计算部队数值的额外数据
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (targetInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (targetInfo != null)
                {
                    targetInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // The hero list is packed into a single field 2 block (tag 18) and written even when
            // empty, so it decodes back to an empty list.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (var item in heroIDs)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
            foreach (var item in soldiers)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                // A zero soldier type or zero count is left out of the entry, and the decoder's
                // starting values of 0 restore it. So a pair (0, 0) still goes out as an empty
                // entry and comes back as (0, 0).
                if (item.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(item.Key);
                }
                if (item.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(item.Value);
                }
                writer.WriteMessageEnd();
            }
            if (rallyInfo != null)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (rallyInfo != null)
                {
                    rallyInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (shipID != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(shipID);
            }
            if (joinRallyTarget != null)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if (joinRallyTarget != null)
                {
                    joinRallyTarget.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (recommendSceneType != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(recommendSceneType);
            }
            if (numericEffectType != 0)
            {
                writer.WriteTag(64);
                writer.WriteInt32(numericEffectType);
            }
            // -0f compares equal to 0f and is skipped, so it decodes as 0f.
            if (distance != 0f)
            {
                writer.WriteTag(77);
                writer.WriteFloat(distance);
            }
            if (extraData != null)
            {
                writer.WriteTag(82);
                writer.WriteMessageStart();
                if (extraData != null)
                {
                    extraData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Every member is reset first so a reused request keeps nothing from an earlier decode
            // when a field is absent.
            targetInfo = null;
            heroIDs.Clear();
            soldiers.Clear();
            rallyInfo = null;
            shipID = 0;
            joinRallyTarget = null;
            recommendSceneType = 0;
            numericEffectType = 0;
            distance = 0f;
            extraData = null;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // Created before ReadMessageStart, so a false result leaves an empty
                        // TargetInfoData rather than null; the same holds for rallyInfo,
                        // joinRallyTarget and extraData.
                        targetInfo = new TargetInfoData();
                        if (reader.ReadMessageStart())
                        {
                            targetInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Reads int64 values until the block's limit, since packed values have
                            // no tags of their own.
                            while (!reader.ReachedLimit)
                            {
                                var element = reader.ReadInt64();
                                heroIDs.Add(element);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            // Start at 0 so an entry missing its key or count field gets 0,
                            // matching what Encode omits.
                            var index = 0;var value = 0;
                            uint t;
                            while ((t = reader.ReadTag()) != 0)
                            {
                                switch (t)
                                {
                                    case 8:
                                        index = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws if two entries carry the same soldier type, so the stream
                            // must not repeat a key.
                            soldiers.Add(index, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 34:
                        rallyInfo = new TroopRallyInfo();
                        if (reader.ReadMessageStart())
                        {
                            rallyInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 40:
                        shipID = reader.ReadInt32();
                        break;
                    case 50:
                        joinRallyTarget = new TargetInfoData();
                        if (reader.ReadMessageStart())
                        {
                            joinRallyTarget.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 56:
                        recommendSceneType = reader.ReadInt32();
                        break;
                    case 64:
                        numericEffectType = reader.ReadInt32();
                        break;
                    // Field 9 in fixed 32-bit form; a varint tag for the same field (72) would
                    // fall to the default case and be skipped.
                    case 77:
                        distance = reader.ReadFloat();
                        break;
                    case 82:
                        extraData = new TroopCalcNumericExtraData();
                        if (reader.ReadMessageStart())
                        {
                            extraData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        /// <summary>
        /// Sets the same defaults Decode starts from; the collections are cleared rather than
        /// replaced because their setters are private.
        /// </summary>
        public void Reset()
        {
            targetInfo = null;
            heroIDs.Clear();
            soldiers.Clear();
            rallyInfo = null;
            shipID = default(int);
            joinRallyTarget = null;
            recommendSceneType = default(int);
            numericEffectType = default(int);
            distance = default(float);
            extraData = null;
        }
    }
}
