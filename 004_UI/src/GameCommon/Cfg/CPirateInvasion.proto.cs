//此文件由工具自动生成，请勿直接修改。
using GARBEZO;
using System.Collections.Generic;
using GameCommon.Pool;
using IEnumerable = System.Collections.IEnumerable;
using IEnumerator = System.Collections.IEnumerator;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 海盗劫持配置表
    /// </summary>
    public sealed class CPirateInvasion : ConfigBase<CPirateInvasion, CPirateInvasionCfg, int>, IConfig<CPirateInvasionCfg, int>
    {
        /// <summary>
        /// Location that Instance and Reload both load from.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/PirateInvasion.bytes";
        public const string FileName = "PirateInvasion.bytes";
        /// <summary>
        /// Count from field 1. It only presizes Configs and may differ from the number of rows
        /// read.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CPirateInvasionCfg> Configs { get; }
        /// <summary>
        /// Group entries from field 3, each mapping an int key to a nested list of ints.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupTypeIDs { get; }
        /// <summary>
        /// Int-to-int pairs from field 4. Each entry is a small message with the key in inner field
        /// 1 and the value in inner field 2.
        /// </summary>
        public IReadOnlyDictionary<int, int> GroupType2RewardId { get; }
        #region 构造函数
        /// <summary>
        /// Decodes four top-level fields by tag: 8 for the count, 18 for rows, 26 for groups, and
        /// 34 for group rewards (34 = 4 &lt;&lt; 3 | 2). Unrecognized tags are skipped so the rest
        /// still parses.
        /// </summary>
        public CPirateInvasion(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CPirateInvasionCfg>();
            var groupTypeIDs = new Dictionary<int, CListInt32InnerMessage>();
            var groupType2RewardId = new Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Presizes only while no row has been added, so rows that come before a
                        // late count survive.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CPirateInvasionCfg>(CfgCount);
                        }

                    }
                    break;
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // A row entry with no inner field 1 is keyed 0, and one with no inner
                            // field 2 stores null.
                            var key = 0;
                            CPirateInvasionCfg value = null;

                            uint inner_tag;
                            while ((inner_tag = reader.ReadTag()) != 0)
                            {
                                switch (inner_tag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                    }
                                    break;
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            // The row constructor reads fields until the nested
                                            // message ends; ReadMessageEnd then closes that
                                            // message.
                                            value = new CPirateInvasionCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                    }
                                    break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Dictionary.Add throws on a repeated ID, aborting the load.
                            configs.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                    }
                    break;
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Same key-plus-nested-message layout as the row entries, with a list
                            // message as the value.
                            var key = 0;
                            CListInt32InnerMessage value = null;

                            uint inner_tag_1;
                            while ((inner_tag_1 = reader.ReadTag()) != 0)
                            {
                                switch (inner_tag_1)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                    }
                                    break;
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
                                        }
                                    }
                                    break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A repeated group key also throws.
                            groupTypeIDs.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                    }
                    break;
                    case 34:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Missing inner fields default to 0, so an entry with only a key maps
                            // that key to 0.
                            var key = 0;
                            var value = 0;

                            uint inner_tag_2;
                            while ((inner_tag_2 = reader.ReadTag()) != 0)
                            {
                                switch (inner_tag_2)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                    }
                                    break;
                                    case 16:
                                    {
                                        value = reader.ReadInt32();
                                    }
                                    break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A repeated group type throws from Dictionary.Add.
                            groupType2RewardId.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                    }
                    break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = configs;
            GroupTypeIDs = groupTypeIDs;
            GroupType2RewardId = groupType2RewardId;
        }
        #endregion
        #region 静态方法
        private static CPirateInvasion sInstance;
        /// <summary>
        /// Built on first access and reused until Reload.
        /// </summary>
        public static CPirateInvasion Instance => sInstance ??= CreateInstance(AssetPath);
        /// <summary>
        /// 通过ID获取条目
        /// </summary>
        /// <param name="typeID">条目的ID</param>
        /// <returns>条目内容实体</returns>
        public static CPirateInvasionCfg I(int typeID)
        {
            // Returns null when the ID is absent, so callers must check.
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        /// <summary>
        /// 条目总数量
        /// </summary>
        public static int Count => Instance.Configs.Count;

        /// <summary>
        /// 条目是否包含指定ID
        /// </summary>
        /// <param name="typeID">条目的ID</param>
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 重载配置
        /// </summary>
        public static void Reload()
        {
            // Swaps in a freshly loaded table. Objects obtained earlier still hold the previous
            // data.
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
    }

    /// <summary>
    /// 海盗劫持配置表
    /// </summary>
    public sealed class CPirateInvasionCfg : ICfgProtoBase
    {
        /// <summary>
        /// Rows hold only four ints, and absent fields stay 0.
        /// </summary>
        public int ID { get; }
        public int GroupType { get; }
        public int Dialogue { get; }
        public int Reward { get; }
        /// <summary>
        /// Reads fields 1 to 4 as varints (tags 8, 16, 24, 32); anything else is skipped.
        /// </summary>
        public CPirateInvasionCfg(CodedInputStream reader)
        {
            ID = 0;
            GroupType = 0;
            Dialogue = 0;
            Reward = 0;
            uint inner_tag;
            while ((inner_tag = reader.ReadTag()) != 0)
            {
                switch (inner_tag)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                    }
                    break;
                    case 16:
                    {
                        GroupType = reader.ReadInt32();
                    }
                    break;
                    case 24:
                    {
                        Dialogue = reader.ReadInt32();
                    }
                    break;
                    case 32:
                    {
                        Reward = reader.ReadInt32();
                    }
                    break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            #region 生成代码
            #endregion
        }
    }
}
