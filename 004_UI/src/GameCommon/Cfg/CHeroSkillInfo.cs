/*
 * Loads the hero-skill-info table as a lazily created singleton, following the same pattern as
 * CHeroSkill. One protobuf message carries a row count, a map from ID to CHeroSkillInfoCfg rows
 * and five packed int lists of skill IDs. The constructor collects the lists in pooled scratch
 * lists, rebuilds the map with Dictionary.Add, and assigns each property once after the whole
 * input is read. The static shorthands all go through Instance, so whichever runs first triggers
 * the load from AssetPath.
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
    public sealed class CHeroSkillInfo : ConfigBase<CHeroSkillInfo, CHeroSkillInfoCfg, int>, IConfig<CHeroSkillInfoCfg, int>
    {
        #region FIELDS
        /// <summary>
        /// Backing field for Instance; Reload replaces it outright, leaving any previously fetched
        /// instance unchanged.
        /// </summary>
        private static CHeroSkillInfo sInstance;
        #endregion
        #region PROPERTIES
        /// <summary>
        /// Read from field 1 and used only to pre-size the row dictionary.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CHeroSkillInfoCfg> Configs { get; }
        /// <summary>
        /// 需要被替换的技能效果 Id（替换了的技能效果不生效）("21 替换 22，22 替换 23")语法参考
        /// Buff 替换用配置文本表TextConfigs 的342
        /// </summary>
        public IReadOnlyList<int> ReplaceEffectSkillIDS { get; }
        /// <summary>
        /// 需要解锁技能
        /// </summary>
        public IReadOnlyList<int> NeedUnlockNewSkillIDs { get; }
        /// <summary>
        /// 会心一击技能
        /// </summary>
        public IReadOnlyList<int> FatalStrikeSkills { get; }
        /// <summary>
        /// 集结成员生效
        /// </summary>
        public IReadOnlyList<int> RallyMemberSkills { get; }
        /// <summary>
        /// 需要解锁排列因子技能 id
        /// </summary>
        public IReadOnlyList<int> NeedUnlockStarSkills { get; }
        #endregion
        #region ShortHands
        /// <summary>
        /// Path that both Instance and Reload pass to CreateInstance.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroSkillInfo.bytes";
        public const string FileName = "HeroSkillInfo.bytes";
        /// <summary>获取单例
        /// </summary>
        public static CHeroSkillInfo Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>通过ID，获取配置 
        /// </summary>
        public static CHeroSkillInfoCfg I(int typeID)
            => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        /// <summary>配置表内的数量
        /// </summary>
        public static int Count => Instance.Configs.Count;
        /// <summary>以ID为键,检查数据是否存在
        /// </summary>
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>重新加载配置文件
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
        #endregion
        #region CONSTRUCTOR
        /// <summary>
        /// The reader covers the whole table. Field order is free and unknown tags are skipped.
        /// </summary>
        public CHeroSkillInfo(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CHeroSkillInfoCfg> data = new Dictionary<int, CHeroSkillInfoCfg>();
            // The five nested pooled lists match fields 3 to 7 in order, arr3 holding field 3
            // through arr7 holding field 7.
            using (ListPool<int>.Get(out var arr3))
            {
                using (ListPool<int>.Get(out var arr4))
                {
                    using (ListPool<int>.Get(out var arr5))
                    {
                        using (ListPool<int>.Get(out var arr6))
                        {
                            using (ListPool<int>.Get(out var arr7))
                            {
                                uint tag;

                                while ((tag = reader.ReadTag()) != 0)
                                {
                                    switch (tag)
                                    {
                                        case 8:
                                        {
                                            CfgCount = reader.ReadInt32();
                                            // Swaps in a pre-sized dictionary only while it is
                                            // still empty, so rows read before the count arrives
                                            // are kept. A non-positive count leaves the default
                                            // dictionary.
                                            if (CfgCount > 0 && data.Count == 0)
                                            {
                                                data = new Dictionary<int, CHeroSkillInfoCfg>(CfgCount);
                                            }

                                            break;
                                        }

                                        // Tag 18 is field 2. Each occurrence is one map entry,
                                        // with the ID under tag 8 and the row message under tag
                                        // 18.
                                        case 18:
                                        {
                                            if (reader.ReadMessageStart())
                                            {
                                                int key = 0;
                                                CHeroSkillInfoCfg value = null;
                                                uint sentinel;
                                                while ((sentinel = reader.ReadTag()) != 0)
                                                {
                                                    switch (sentinel)
                                                    {
                                                        case 8:
                                                        {
                                                            key = reader.ReadInt32();
                                                            break;
                                                        }
                                                        case 18:
                                                        {
                                                            if (reader.ReadMessageStart())
                                                            {
                                                                // The row constructor reads from the same reader
                                                                // while it is bounded to this value, so it stops at
                                                                // the value's end.
                                                                value = new CHeroSkillInfoCfg(reader);
                                                                reader.ReadMessageEnd();
                                                            }

                                                            break;
                                                        }
                                                        default: reader.SkipLastField(); break;
                                                    }
                                                }

                                                // A missing key stores the row under 0 and a missing
                                                // value stores null. A repeated key throws from
                                                // Dictionary.Add.
                                                data.Add(key, value);
                                                reader.ReadMessageEnd();
                                            }

                                            break;
                                        }

                                        // Tags 26, 34, 42, 50 and 58 are fields 3 to 7, each a
                                        // packed int list. Ints are read until the entry's limit,
                                        // and repeated occurrences of a field append to its list.
                                        case 26:
                                        {
                                            if (reader.ReadMessageStart())
                                            {
                                                while (!reader.ReachedLimit)
                                                    arr3.Add(reader.ReadInt32());
                                                reader.ReadMessageEnd();
                                            }

                                            break;
                                        }

                                        case 34:
                                        {
                                            if (reader.ReadMessageStart())
                                            {
                                                while (!reader.ReachedLimit)
                                                    arr4.Add(reader.ReadInt32());
                                                reader.ReadMessageEnd();
                                            }

                                            break;
                                        }

                                        case 42:
                                        {
                                            if (reader.ReadMessageStart())
                                            {
                                                while (!reader.ReachedLimit)
                                                    arr5.Add(reader.ReadInt32());
                                                reader.ReadMessageEnd();
                                            }

                                            break;
                                        }

                                        case 50:
                                        {
                                            if (reader.ReadMessageStart())
                                            {
                                                while (!reader.ReachedLimit)
                                                    arr6.Add(reader.ReadInt32());
                                                reader.ReadMessageEnd();
                                            }

                                            break;
                                        }

                                        case 58:
                                        {
                                            if (reader.ReadMessageStart())
                                            {
                                                while (!reader.ReachedLimit)
                                                    arr7.Add(reader.ReadInt32());
                                                reader.ReadMessageEnd();
                                            }

                                            break;
                                        }

                                        default: reader.SkipLastField(); break;
                                    }
                                }

                                // Every property is assigned only after the loop ends. The lists
                                // are copied into arrays before the pooled lists leave scope.
                                Configs = data;
                                ReplaceEffectSkillIDS = arr3.ToArray();
                                NeedUnlockNewSkillIDs = arr4.ToArray();
                                FatalStrikeSkills = arr5.ToArray();
                                RallyMemberSkills = arr6.ToArray();
                                NeedUnlockStarSkills = arr7.ToArray();
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region METHODS
        #endregion
    }
}
