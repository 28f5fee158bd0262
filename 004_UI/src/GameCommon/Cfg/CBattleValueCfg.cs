#pragma warning disable 1591

using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CBattleValueCfg : ICfgProtoBase
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 叠加互斥战斗标签(同一类的战斗状态标签为一类)
        /// </summary>
        public IReadOnlyList<int> BattleTags { get; }

        /// <summary>
        /// 技能逻辑发动场景(详见《SKILL SCENE》表)
        /// </summary>
        public IReadOnlyList<int> SkillScene { get; }

        /// <summary>
        /// 非己方角色身亡,造成己方角色受伤概率
        /// </summary>
        public int InjureRate { get; }

        /// <summary>
        /// 非己方角色身亡,造成己方角色死亡概率
        /// </summary>
        public int DeathRate { get; }

        /// <summary>
        /// 己方角色有角色身亡,造成队内其他己方角色受伤概率
        /// </summary>
        public int UnionInjureRate { get; }

        /// <summary>
        /// 己方角色有角色身亡,造成队内其他己方角色死亡概率
        /// </summary>
        public int UnionDeathRate { get; }

        /// <summary>
        /// 战斗胜利结算时间(单位：秒
        /// </summary>
        public IReadOnlyList<int> WinDuration { get; }

        /// <summary>
        /// 战斗失败结算时间(单位：秒
        /// </summary>
        public IReadOnlyList<int> DefeatDuration { get; }

        /// <summary>
        /// Absent scalar fields stay 0 and absent list fields end up as empty arrays.
        /// </summary>
        public CBattleValueCfg(CodedInputStream reader)
        {
            ID = 0;
            // The four pooled lists are released when the constructor returns, which is why the
            // properties are filled from ToArray copies at the end.
            using var pooledBattleTags = ListPool<int>.Get(out var BattleTags_);
            using var pooledSkillScene = ListPool<int>.Get(out var SkillScene_);
            InjureRate = 0;
            DeathRate = 0;
            UnionInjureRate = 0;
            UnionDeathRate = 0;
            using var pooledWinDuration = ListPool<int>.Get(out var WinDuration_);
            using var pooledDefeatDuration = ListPool<int>.Get(out var DefeatDuration_);

            uint tag;
            // Tag = field number * 8 + wire type: scalar fields 1, 4, 5, 6 and 7 use wire type 0
            // (tags 8, 32, 40, 48, 56), list fields 2, 3, 8 and 9 use wire type 2 (tags 18, 26,
            // 66, 74).
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: //ID
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 18: //BattleTags
                    {
                        // Only the packed form is handled: the body is read as untagged varints
                        // until ReachedLimit. An unpacked element of field 2 would carry tag 16
                        // and go to the default branch. Repeated occurrences of the field append
                        // to the same list.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                var value = reader.ReadInt32();
                                BattleTags_.Add(value);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    case 26: //SkillScene
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                var value = reader.ReadInt32();
                                SkillScene_.Add(value);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    case 32: //InjureRate
                    {
                        InjureRate = reader.ReadInt32();
                        break;
                    }
                    case 40: //DeathRate
                    {
                        DeathRate = reader.ReadInt32();
                        break;
                    }
                    case 48: //UnionInjureRate
                    {
                        UnionInjureRate = reader.ReadInt32();
                        break;
                    }
                    case 56: //UnionDeathRate
                    {
                        UnionDeathRate = reader.ReadInt32();
                        break;
                    }
                    // Field 8 as length-delimited gives tag 66 = 8 * 8 + 2; values are read the
                    // same packed way as the other lists.
                    case 66: //WinDuration
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                var value = reader.ReadInt32();
                                WinDuration_.Add(value);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Field 9 gives tag 74 = 9 * 8 + 2.
                    case 74: //DefeatDuration
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                var value = reader.ReadInt32();
                                DefeatDuration_.Add(value);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Unknown fields are skipped, so the stream may carry fields this class does
                    // not read.
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

            // Copies are taken here, after the loop, so every occurrence of each list field has
            // been appended before the arrays are fixed.
            BattleTags = BattleTags_.ToArray();
            SkillScene = SkillScene_.ToArray();
            WinDuration = WinDuration_.ToArray();
            DefeatDuration = DefeatDuration_.ToArray();
        }
    }
}

#pragma warning restore 1591
