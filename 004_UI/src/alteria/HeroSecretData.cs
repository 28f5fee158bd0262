/*
 * Serializes hero secret activity state: a map from int keys to HeroSecretData entries plus
 * question, progress and reward counters, and the per-entry HeroSecretData itself.
 * HeroSecretActivityData.Encode writes each map entry as a tag-10 nested message holding a key
 * (tag 8) and a value (tag 18), and its Decode rebuilds entries by calling HeroSecretData.Decode
 * on the same reader. HeroSecretData stores secretIds as one packed block of varints that is read
 * back until the reader's limit. Both Decode methods reset their fields before reading, so
 * decoding into a reused instance replaces the old contents rather than merging with them.
 */
using System;
using System.Collections.Generic;

namespace alteria
{
    public sealed class HeroSecretActivityData : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// The private setter keeps this dictionary instance; Decode and Reset clear it rather than
        /// assign a new one.
        /// </summary>
        public Dictionary<Int32, HeroSecretData> heroSecretDatas {get; private set;} = new Dictionary<Int32, HeroSecretData>();
        public Int32 questionId {get; set;}
        public Int32 questionHeroCfgId {get; set;}
        public Int64 progress {get; set;}
        public Int32 rewardStatus {get; set;}
        public Int32 rewardRound {get; set;}

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Entries use the protobuf map layout: field 1, length-delimited (tag 10 = 1 << 3 |
            // 2), each wrapping the key as inner field 1 and the value as inner field 2. Entry
            // order follows the dictionary's enumeration order.
            foreach (var kv in heroSecretDatas)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();

                // A key of 0 is not written; the decoder's key starts at 0, so the entry still
                // comes back under key 0.
                if (kv.Key != default(Int32))
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }

                // A null value drops the value tag entirely, and the decoder then stores null for
                // that key.
                if (kv.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();

                    if (kv.Value != null)
                    {
                        kv.Value.Encode(writer);
                    }

                    writer.WriteMessageEnd();
                }

                writer.WriteMessageEnd();
            }

            // The scalar fields start at field 2 (tag 16) because field 1 is the map; each is
            // written only when non-zero.
            if (questionId != default(Int32))
            {
                writer.WriteTag(16);
                writer.WriteInt32(questionId);
            }

            if (questionHeroCfgId != default(Int32))
            {
                writer.WriteTag(24);
                writer.WriteInt32(questionHeroCfgId);
            }

            if (progress != default(Int64))
            {
                writer.WriteTag(32);
                writer.WriteInt64(progress);
            }

            if (rewardStatus != default(Int32))
            {
                writer.WriteTag(40);
                writer.WriteInt32(rewardStatus);
            }

            if (rewardRound != default(Int32))
            {
                writer.WriteTag(48);
                writer.WriteInt32(rewardRound);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.heroSecretDatas.Clear();
            this.questionId = default(Int32);
            this.questionHeroCfgId = default(Int32);
            this.progress = default(Int64);
            this.rewardStatus = default(Int32);
            this.rewardRound = default(Int32);
            uint tagNum;
            while ((tagNum = reader.ReadTag()) != 0)
            {
                switch (tagNum)
                {
                    case 10: //heroSecretDatas
                        // When ReadMessageStart returns false, the entry is skipped and nothing is
                        // added for this tag.
                        if (reader.ReadMessageStart())
                        {
                            // key and value start at the defaults that Encode omits, so missing
                            // inner tags reproduce a 0 key or a null value.
                            Int32 key = 0;
                            HeroSecretData value = null;
                            uint tagNum2;
                            while ((tagNum2 = reader.ReadTag()) != 0)
                            {
                                switch (tagNum2)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        value = new HeroSecretData();
                                        if (reader.ReadMessageStart())
                                        {
                                            value.Decode(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Dictionary.Add throws ArgumentException if the stream carries two
                            // entries with the same key, because the map was cleared at the start
                            // and existing keys are never overwritten.
                            this.heroSecretDatas.Add(key, value);
                            reader.ReadMessageEnd();
                        }

                        break;
                    case 16: //questionId
                        this.questionId = reader.ReadInt32();
                        break;
                    case 24: //questionHeroCfgId
                        this.questionHeroCfgId = reader.ReadInt32();
                        break;
                    case 32: //progress
                        this.progress = reader.ReadInt64();
                        break;
                    case 40: //rewardStatus
                        this.rewardStatus = reader.ReadInt32();
                        break;
                    case 48: //rewardRound
                        this.rewardRound = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.heroSecretDatas.Clear();
            this.questionId = 0;
            this.questionHeroCfgId = 0;
            this.progress = 0;
            this.rewardStatus = 0;
            this.rewardRound = 0;
        }
    }

    /// <summary>
    /// Per-key state stored as the value message of a HeroSecretActivityData.heroSecretDatas entry.
    /// </summary>
    public sealed class HeroSecretData : GARBEZO.Google.Protobuf.IMessage
    {
        public List<Int32> secretIds {get; private set;} = new List<Int32>();
        public Int32 remainQuestionNum {get; set;}

        /// <summary>
        /// 全解锁奖励
        /// </summary>
        public Boolean finalReward {get; set;}
        /// <summary>
        /// 判断额外激活的增益是否激活
        /// </summary>
        public Int64 extraActivationFlag {get; set;}
        /// <summary>
        /// 好感度经验
        /// </summary>
        public Int32 favorExp {get; set;}

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // secretIds is written as a packed field: tag 10 and a single nested block of raw
            // varints with no per-item tags. The block is emitted even when the list is empty, so
            // an empty list still costs a tag and an empty block.
            writer.WriteTag(10);
            writer.WriteMessageStart();

            foreach (var item in secretIds)
            {
                writer.WriteInt32(item);
            }

            writer.WriteMessageEnd();

            // The remaining scalars are left out at their defaults, for example finalReward false
            // or extraActivationFlag 0.
            if (remainQuestionNum != default(Int32))
            {
                writer.WriteTag(16);
                writer.WriteInt32(remainQuestionNum);
            }

            if (finalReward != default(Boolean))
            {
                writer.WriteTag(24);
                writer.WriteBool(finalReward);
            }

            if (extraActivationFlag != default(Int64))
            {
                writer.WriteTag(32);
                writer.WriteInt64(extraActivationFlag);
            }

            if (favorExp != default(Int32))
            {
                writer.WriteTag(40);
                writer.WriteInt32(favorExp);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.secretIds.Clear();
            this.remainQuestionNum = default(Int32);
            this.finalReward = default(Boolean);
            this.extraActivationFlag = default(Int64);
            this.favorExp = default(Int32);
            uint tagNum;
            while ((tagNum = reader.ReadTag()) != 0)
            {
                switch (tagNum)
                {
                    case 10: //secretIds
                        if (reader.ReadMessageStart())
                        {
                            // Reads varints until the block's limit; a block holding 4, 9, 12
                            // appends three entries in that order. Because the list is cleared
                            // only once, two tag-10 blocks in one message would be concatenated.
                            while (!reader.ReachedLimit)
                            {
                                var item = reader.ReadInt32();
                                this.secretIds.Add(item);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    case 16: //remainQuestionNum
                        this.remainQuestionNum = reader.ReadInt32();
                        break;
                    case 24: //finalReward
                        this.finalReward = reader.ReadBool();
                        break;
                    case 32: //extraActivationFlag
                        this.extraActivationFlag = reader.ReadInt64();
                        break;
                    case 40: //favorExp
                        this.favorExp = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the same defaults Decode starts from, without touching any reader.
        /// </summary>
        public void Reset()
        {
            this.secretIds.Clear();
            this.remainQuestionNum = 0;
            this.finalReward = default(Boolean);
            this.extraActivationFlag = 0;
            this.favorExp = 0;
        }
    }
}
