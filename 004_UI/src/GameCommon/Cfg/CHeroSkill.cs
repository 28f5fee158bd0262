/*
 * Loads the hero-skill table as a lazily created singleton that the static shorthands read from.
 * The constructor decodes one protobuf message whose fields are a row count, a map from ID to
 * CHeroSkillCfg rows, five int-to-int lookup maps and two packed int lists. Row decoding is
 * delegated to CHeroSkillCfg, which receives the same reader while it is bounded to one map value.
 * Reload swaps in a freshly loaded instance; callers that kept a reference to the old Instance
 * continue to see the old data.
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
    /// All collections are filled once in the constructor and exposed through read-only interfaces.
    /// Nothing in this type changes them afterwards.
    /// </summary>
    public sealed class CHeroSkill : ConfigBase<CHeroSkill, CHeroSkillCfg, int>, IConfig<CHeroSkillCfg, int>
    {
        #region FIELDS
        /// <summary>
        /// Backing field for Instance. It is null until the first access, and Reload replaces it
        /// outright.
        /// </summary>
        private static CHeroSkill sInstance;
        #endregion
        #region PROPERTIES
        /// <summary>
        /// Row count read from field 1. It only pre-sizes the row dictionary and is not checked
        /// against the number of rows actually decoded.
        /// </summary>
        public int CfgCount { get; }
        /// <summary>
        /// Keyed by the key field of each map entry; an entry without a key field is stored under
        /// 0.
        /// </summary>
        public IReadOnlyDictionary<int, CHeroSkillCfg> Configs { get; }
        /// <summary>
        /// 武将技能ID与触发时机,(触发 场景列表 Id，对应表：CTriggerScenes）。真实条件决定触发条件
        /// </summary>
        public IReadOnlyDictionary<int, int> SkillId2TriggerScene { get; }

        /// <summary>
        /// Filled from field 4. As with every map here, a duplicate key in the input makes the
        /// constructor throw, because entries are added with Dictionary.Add.
        /// </summary>
        public IReadOnlyDictionary<int, int> SkillId2TriggerOppo { get; }
        /// <summary>
        /// 武将技能主动技ID（生命伤害）
        /// </summary>
        public IReadOnlyList<int> ActiveSkillIDs { get; }
        /// <summary>
        /// 武将技能最大等级（SkillID : MaxSkillLevel）
        /// </summary>
        public IReadOnlyDictionary<int, int> MaxSkillLevels { get; }
        /// <summary>
        /// 升级技能需要的道具任意一个（升级道具ID）
        /// </summary>
        public IReadOnlyList<int> UpgradeItemIDs { get; }
        /// <summary>
        /// 武将技能ID与攻击者触发时机（武将技能ID，对应表：CTriggerScenes）。
        /// </summary>
        public IReadOnlyDictionary<int, int> SkillId2OtherTriggerOppo { get; }
        /// <summary>
        /// 武将技能ID 与 技能最大触发次数（武将技能ID / 技能最大触发次数）
        /// </summary>
        public IReadOnlyDictionary<int, int> SkillId2MaxUseNum { get; }
        #endregion
        #region ShortHands
        /// <summary>
        /// Path that both Instance and Reload pass to CreateInstance.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroSkill.bytes";
        public const string FileName = "HeroSkill.bytes";
        /// <summary>获取单例
        /// </summary>
        public static CHeroSkill Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>通过ID，获取配置 
        /// </summary>
        public static CHeroSkillCfg I(int typeID)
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
        /// Each map field arrives as a repeated entry message whose key is field 1 and whose value
        /// is field 2. That is why the inner loops switch on 8 and 16, or on 18 when the value is a
        /// nested row.
        /// </summary>
        public CHeroSkill(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CHeroSkillCfg> data = new Dictionary<int, CHeroSkillCfg>();
            Dictionary<int, int> skillId2TriggerScene = new Dictionary<int, int>();
            Dictionary<int, int> skillId2TriggerOppo = new Dictionary<int, int>();
            // Scratch lists for the two packed fields: arr4 for field 5 and arr5 for field 7.
            // Their contents are copied out with ToArray before the using blocks end.
            using (ListPool<int>.Get(out var arr4))
            {
                Dictionary<int, int> maxSkillLevels = new Dictionary<int, int>();
                using (ListPool<int>.Get(out var arr5))
                {
                    Dictionary<int, int> skillId2OtherTriggerOppo = new Dictionary<int, int>();
                    Dictionary<int, int> skillId2MaxUseNum = new Dictionary<int, int>();
                    uint tag;

                    // Runs until ReadTag returns 0 at the end of the input. Fields may arrive in
                    // any order, and unknown tags fall through to SkipLastField.
                    while ((tag = reader.ReadTag()) != 0)
                    {
                        switch (tag)
                        {
                            case 8:
                            {
                                CfgCount = reader.ReadInt32();
                                // Pre-sizes the dictionary only while no row has been added yet,
                                // so a count that arrives after some entries does not discard
                                // them. A count of 0 or less keeps the default dictionary.
                                if (CfgCount > 0 && data.Count == 0)
                                {
                                    data = new Dictionary<int, CHeroSkillCfg>(CfgCount);
                                }

                                break;
                            }

                            // Tag 18 is field 2 with wire type 2: one map entry per occurrence,
                            // holding the row ID and the row message.
                            case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    int key = 0;
                                    CHeroSkillCfg value = null;
                                    uint sentinel;
                                    // Inside an entry, ReadTag returns 0 at the entry's limit,
                                    // which ends this inner loop before the outer loop resumes.
                                    while ((sentinel = reader.ReadTag()) != 0)
                                    {
                                        switch (sentinel)
                                        {
                                            case 8: { key = reader.ReadInt32(); break; }
                                            case 18:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    // The row constructor reads from the same reader
                                                    // while it is bounded to this value. It therefore
                                                    // stops at the value's end instead of consuming
                                                    // later outer fields.
                                                    value = new CHeroSkillCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }

                                                break;
                                            }
                                            default: reader.SkipLastField(); break;
                                        }
                                    }

                                    data.Add(key, value);
                                    reader.ReadMessageEnd();
                                }

                                break;
                            }

                            // Tag 26 is field 3. Key comes from tag 8 and value from tag 16, each
                            // defaulting to 0 when absent; fields 4, 6, 8 and 9 are decoded the
                            // same way.
                            case 26:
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
                                            case 8:
                                            {
                                                key = reader.ReadInt32();
                                                break;
                                            }
                                            case 16:
                                            {
                                                value = reader.ReadInt32();
                                                break;
                                            }

                                            default: reader.SkipLastField(); break;
                                        }
                                    }

                                    skillId2TriggerScene.Add(key, value);
                                    reader.ReadMessageEnd();
                                }

                                break;
                            }

                            // Tag 34 is field 4, which fills SkillId2TriggerOppo.
                            case 34:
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
                                            case 8:
                                            {
                                                key = reader.ReadInt32();
                                                break;
                                            }
                                            case 16:
                                            {
                                                value = reader.ReadInt32();
                                                break;
                                            }

                                            default: reader.SkipLastField(); break;
                                        }
                                    }

                                    skillId2TriggerOppo.Add(key, value);
                                    reader.ReadMessageEnd();
                                }

                                break;
                            }

                            // Tag 42 is field 5, a packed int list. Ints are read until the reader
                            // reaches the entry's limit, and repeated occurrences append to the
                            // same list.
                            case 42:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                        arr4.Add(reader.ReadInt32());
                                    reader.ReadMessageEnd();
                                }

                                break;
                            }

                            // Tag 50 is field 6, which fills MaxSkillLevels keyed by skill ID.
                            case 50:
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
                                            case 8:
                                            {
                                                key = reader.ReadInt32();
                                                break;
                                            }
                                            case 16:
                                            {
                                                value = reader.ReadInt32();
                                                break;
                                            }

                                            default: reader.SkipLastField(); break;
                                        }
                                    }

                                    maxSkillLevels.Add(key, value);
                                    reader.ReadMessageEnd();
                                }

                                break;
                            }

                            // Tag 58 is field 7, packed like field 5 and collected into arr5 for
                            // UpgradeItemIDs.
                            case 58:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                        arr5.Add(reader.ReadInt32());
                                    reader.ReadMessageEnd();
                                }

                                break;
                            }

                            // Tag 66 is field 8, which fills SkillId2OtherTriggerOppo.
                            case 66:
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
                                            case 8:
                                            {
                                                key = reader.ReadInt32();
                                                break;
                                            }
                                            case 16:
                                            {
                                                value = reader.ReadInt32();
                                                break;
                                            }

                                            default: reader.SkipLastField(); break;
                                        }
                                    }

                                    skillId2OtherTriggerOppo.Add(key, value);
                                    reader.ReadMessageEnd();
                                }

                                break;
                            }

                            // Tag 74 is field 9, which fills SkillId2MaxUseNum.
                            case 74:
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
                                            case 8:
                                            {
                                                key = reader.ReadInt32();
                                                break;
                                            }
                                            case 16:
                                            {
                                                value = reader.ReadInt32();
                                                break;
                                            }

                                            default: reader.SkipLastField(); break;
                                        }
                                    }

                                    skillId2MaxUseNum.Add(key, value);
                                    reader.ReadMessageEnd();
                                }

                                break;
                            }

                            default: reader.SkipLastField(); break;
                        }
                    }

                    // Every property is assigned only here, after the whole input has been read.
                    // If decoding throws partway, no instance is produced.
                    Configs = data;
                    SkillId2TriggerScene = skillId2TriggerScene;
                    SkillId2TriggerOppo = skillId2TriggerOppo;
                    ActiveSkillIDs = arr4.ToArray();
                    MaxSkillLevels = maxSkillLevels;
                    UpgradeItemIDs = arr5.ToArray();
                    SkillId2OtherTriggerOppo = skillId2OtherTriggerOppo;
                    SkillId2MaxUseNum = skillId2MaxUseNum;
                }
            }
        }
        #endregion
        #region METHODS
        #endregion
    }
}
