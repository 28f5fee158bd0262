/*
 * Decodes one hero-skill row from the protobuf value message that CHeroSkill hands over, reading
 * fields 1 through 27 by tag into read-only properties. Scalars are read directly. Packed int
 * lists and repeated strings are gathered in pooled scratch lists and copied into arrays at the
 * end. The map fields are rebuilt entry by entry into dictionaries, and fields missing from the
 * input keep the zero, false or empty defaults set before the loop.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

using System.Runtime.CompilerServices;
#pragma warning disable CS0162
#pragma warning disable CS0414
#pragma warning disable CS0169
#pragma warning disable CS0650

namespace GameCommon.Cfg
{
    /// <summary>
    /// Every property is set only in the constructor, so a row does not change once built.
    /// </summary>
    public sealed class CHeroSkillCfg : ICfgProtoBase
    {
        #region FIELDS
        #endregion
        #region PROPERTIES
        /// <summary>武将技能 Id（技能索引键）
        /// </summary>
        public int Id { get; }

        /// <summary>主动或被动效果技能。对应表CHeroEffectAction（效果） 中获取方式为 TriggerType 的 Id 
        /// </summary>
        public int SkillId { get; }

        /// <summary>技能等级/// </summary>
        public int Level { get; }

        /// <summary>需要突破到几星才可以 0 代表默认开放
        /// </summary>
        public int NeedsStar { get; }

        /// <summary>升级需要道具消耗/// </summary>
        public int Item { get; }

        /// <summary>升级需要道具数量/// </summary>
        public int Num { get; }

        /// <summary>
        /// 技能自动触发条件，对应表 CHeroTriggerScene（技能触发场景）	特殊规则见注释1
        /// </summary>
        public int TriggerScenes { get; }

        /// <summary> 
        /// 跟具不同技能定义有不同的规则。
        /// 可能对应 CTriggerOppo （技能被动触发方触发条件）,CHeroOppo（触发条件的参数类型）
        /// 或者不同的枚举类型，完全看清楚Desc字段
        /// </summary>
        public int OppoValue { get; }

        /// <summary>技能发动冷却时间/// </summary>
        public long SkillCD { get; }

        /// <summary>技能发动次数最大值/// </summary>
        public int SkillUseNum { get; }

        /// <summary>
        /// 基础触发概率 0~10000
        /// </summary>
        public int Ratio { get; }

        /// <summary>突破后属性加成（对应CTAttr Id）（所有效果类型都起作用）
        /// </summary>
        public IReadOnlyList<int> StarAddProp { get; } 

        /// <summary>
        /// 对应 CEffectAction,如果是被动技能可能为0
        /// </summary>
        public int TriggerEffects { get; }

        /// <summary>
        /// 对应 CEffectAction，由技能效果类型配置决定效果
        /// </summary>
        public IReadOnlyList<int> EffectsValue { get; }

        /// <summary>技能或Buff持续时间（单位毫秒）/// </summary>
        public long Duration { get; }

        /// <summary>嘲讽士兵状态时":士兵输出战力增量///" </summary>
        public int Power { get; }

        /// <summary>变属性时":影响士兵数量///" </summary>
        public int NeedSoldier { get; }

        /// <summary>
        /// 触发时消耗的道具。0 为不消耗道具 或者道具ID。
        /// 是否能扣除客户端验证，服务器提交道具时最终结算。已经走完全套技能效果表现。
        /// </summary>
        public int UseItem { get; }

        /// <summary>
        /// 提报道具消耗，如果需要的道具数量大于当前道具数就按比例计算。
        /// 道具为0 或者 道具消耗比例为 0 或者数量为0，此字段将不会起作用
        /// </summary>
        public int ItemCostRate { get; }

        /// <summary>
        /// 提报道具消耗，如果需要的道具数量大于当前道具数就按比例计算。
        /// 道具为0 或者 道具消耗比例为 0 或者数量为0，此字段将不会起作用
        /// </summary>
        public int ItemCostNum { get; }

        /// <summary>
        /// 对应 CEffectAction，由技能效果类型配置决定效果
        /// </summary>
        public IReadOnlyDictionary<int, long> AffixInfos { get; }

        /// <summary>
        /// 对应 CEffectAction，由技能效果类型配置决定效果
        /// 另一种数据类型作用作用
        /// </summary>
        public IReadOnlyDictionary<int, long> OtherAffixInfos { get; }

        /// <summary>技能概率是否需要随机（true，需要，false 不需要）/// </summary>
        public bool NeedRandom { get; }

        /// <summary>[客户端]描述参数
        /// </summary>
        [ClientOnly]
        public IReadOnlyList<string> DescParams { get; }
        
        /// <summary>[客户端]特殊类型
        /// </summary>
        [ClientOnly]
        public IReadOnlyDictionary<int, int> DescSpecialTypes { get; }
        
        /// <summary>[客户端]描述参数
        /// </summary>
        [ClientOnly]
        public IReadOnlyList<string> DescUpParams { get; }
        
        /// <summary>[客户端]特殊类型
        /// </summary>
        [ClientOnly]
        public IReadOnlyDictionary<int, int> DescUpSpecialTypes { get; }
        #endregion
        #region ShortHands
        #endregion
        #region CONSTRUCTOR
        /// <summary>
        /// The reader must already be limited to this row's message, as CHeroSkill arranges between
        /// ReadMessageStart and ReadMessageEnd. The loop below relies on ReadTag returning 0 at
        /// that limit.
        /// </summary>
        public CHeroSkillCfg(CodedInputStream reader)
        {
            Id = 0;
            SkillId = 0;
            Level = 0;
            NeedsStar = 0;
            Item = 0;
            Num = 0;
            TriggerScenes = 0;
            OppoValue = 0;
            SkillCD = 0;
            SkillUseNum = 0;
            Ratio = 0;
            // Defaults and pooled lists are interleaved with the nesting of the using blocks. All
            // four scratch lists stay alive until their contents are copied out at the end.
            using (ListPool<int>.Get(out var arr12))
            {
                TriggerEffects = 0;
                using (ListPool<int>.Get(out var arr15))
                {
                    Duration = 0;
                    Power = 0;
                    NeedSoldier = 0;
                    UseItem = 0;
                    ItemCostRate = 0;
                    ItemCostNum = 0;
                    Dictionary<int, long> affixInfos = new Dictionary<int, long>();
                    Dictionary<int, long> otherAffixInfos = new Dictionary<int, long>();
                    NeedRandom = false;
                    using (ListPool<string>.Get(out var arr20))
                    {
                        Dictionary<int, int> descSpecialTypes = new Dictionary<int, int>();
                        using (ListPool<string>.Get(out var arr21))
                        {
                            Dictionary<int, int> descUpSpecialTypes = new Dictionary<int, int>();
                            uint tag;

                            // Each tag is the field number times eight plus the wire type. Tags 8
                            // to 88 are fields 1 to 11 as varints.
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: { Id = reader.ReadInt32();break;}
                                    case 16: { SkillId = reader.ReadInt32();break;}
                                    case 24: { Level = reader.ReadInt32();break;}
                                    case 32: { NeedsStar = reader.ReadInt32();break;}
                                    case 40: { Item = reader.ReadInt32();break;}
                                    case 48: { Num = reader.ReadInt32();break;}
                                    case 56: { TriggerScenes = reader.ReadInt32();break;}
                                    case 64: { OppoValue = reader.ReadInt32();break;}
                                    // SkillCD, and Duration under tag 120, are read as 64-bit
                                    // values, unlike the other scalars.
                                    case 72: { SkillCD = reader.ReadInt64();break;}
                                    case 80: { SkillUseNum = reader.ReadInt32();break;}
                                    case 88: { Ratio = reader.ReadInt32();break;}
                                    // Tag 98 is field 12 with wire type 2, a packed int list read
                                    // until the entry's limit. Several occurrences all append to
                                    // StarAddProp.
                                    case 98:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            while (!reader.ReachedLimit)
                                                arr12.Add(reader.ReadInt32());
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    }
                                    // Tag 104 is field 13, a plain varint that sits between the
                                    // two packed lists.
                                    case 104: { TriggerEffects = reader.ReadInt32();break;}
                                    // Tag 114 is field 14, the packed list that becomes
                                    // EffectsValue.
                                    case 114:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            while (!reader.ReachedLimit)
                                                arr15.Add(reader.ReadInt32());
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    }
                                    case 120: { Duration = reader.ReadInt64();break;}
                                    // Tags of 128 and above take two bytes on the wire, but
                                    // ReadTag returns the combined value, so field 16 still
                                    // compares as 128.
                                    case 128: { Power = reader.ReadInt32();break;}
                                    case 136: { NeedSoldier = reader.ReadInt32();break;}
                                    case 144: { UseItem = reader.ReadInt32();break;}
                                    case 152: { ItemCostRate = reader.ReadInt32();break;}
                                    case 160: { ItemCostNum = reader.ReadInt32();break;}
                                    // Tag 170 is field 21, one map entry per occurrence. The key
                                    // comes from tag 8 as int32 and the value from tag 16 as
                                    // int64, each 0 when absent.
                                    case 170:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            int key = 0;
                                            long value = 0;
                                            uint sentinel;
                                            while ((sentinel = reader.ReadTag()) != 0)
                                            {
                                                switch (sentinel)
                                                {
                                                    case 8: { key = reader.ReadInt32(); break; }
                                                    case 16: { value = reader.ReadInt64(); break; }
                                                    default: reader.SkipLastField(); break;
                                                }
                                            }

                                            // A key repeated across entries makes Dictionary.Add
                                            // throw, which aborts the whole row.
                                            affixInfos.Add(key, value);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    }
                                    // Tag 178 is field 22, decoded exactly like field 21 but into
                                    // OtherAffixInfos.
                                    case 178:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            int key = 0;
                                            long value = 0;
                                            uint sentinel;
                                            while ((sentinel = reader.ReadTag()) != 0)
                                            {
                                                switch (sentinel)
                                                {
                                                    case 8: { key = reader.ReadInt32(); break; }
                                                    case 16: { value = reader.ReadInt64(); break; }
                                                    default: reader.SkipLastField(); break;
                                                }
                                            }

                                            otherAffixInfos.Add(key, value);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    }
                                    // Tag 184 is field 23, a varint read as a bool.
                                    case 184: { NeedRandom = reader.ReadBool();break;}
                                    // Tag 194 is field 24. Strings are not packed, so each
                                    // occurrence carries one string and adds one element, keeping
                                    // input order.
                                    case 194: 
                                    {
                                        // Interning lets identical parameter strings across all
                                        // rows share one string instance.
                                        string ele = string.Intern(reader.ReadString());
                                        arr20.Add(ele);
                                        break;
                                    }
                                    // Tag 202 is field 25, an int-to-int map entry; a missing key
                                    // or value defaults to 0.
                                    case 202:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            int key = 0;
                                            int value = 0;
                                            uint sentinel;
                                            while ((sentinel = reader.ReadTag()) != 0)
                                            {
                                                switch (sentinel)
                                                {
                                                    case 8: { key = reader.ReadInt32();break; }
                                                    case 16: { value = reader.ReadInt32();break; }
                                                    default: reader.SkipLastField();break;
                                                }
                                            }

                                            descSpecialTypes.Add(key, value);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    }
                                    // Tag 210 is field 26, one interned string per occurrence,
                                    // handled like field 24.
                                    case 210: 
                                    {
                                        string ele = string.Intern(reader.ReadString());
                                        arr21.Add(ele);
                                        break;
                                    }
                                    // Tag 218 is field 27, decoded like field 25 but into
                                    // DescUpSpecialTypes.
                                    case 218:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            int key = 0;
                                            int value = 0;
                                            uint sentinel;
                                            while ((sentinel = reader.ReadTag()) != 0)
                                            {
                                                switch (sentinel)
                                                {
                                                    case 8: { key = reader.ReadInt32();break; }
                                                    case 16: { value = reader.ReadInt32();break; }
                                                    default: reader.SkipLastField();break;
                                                }
                                            }

                                            descUpSpecialTypes.Add(key, value);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    }
                                    // Unknown tags are skipped, so fields beyond 27 in the data do
                                    // not break decoding.
                                    default: reader.SkipLastField();break;
                                }
                            }
                            // The pooled lists are copied out with ToArray inside their using
                            // blocks. The dictionaries are handed over directly.
                            StarAddProp = arr12.ToArray();
                            EffectsValue = arr15.ToArray();
                            AffixInfos = affixInfos;
                            OtherAffixInfos = otherAffixInfos;
                            DescParams = arr20.ToArray();
                            DescSpecialTypes = descSpecialTypes;
                            DescUpParams = arr21.ToArray();
                            DescUpSpecialTypes = descUpSpecialTypes;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
