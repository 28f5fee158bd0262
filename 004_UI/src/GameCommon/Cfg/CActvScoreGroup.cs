/*
 * Loads the activity score-group table from a protobuf asset. It holds rows with an ID, score
 * group, target score and reward, plus ContentIndexIds, a map from int to CListInt32InnerMessage.
 * The table constructor reads a row count, then repeated entry messages for both maps. Each entry
 * carries its key in field 1 and its value message in field 2, and the value is parsed on the
 * shared reader. Static helpers reach the data through a lazily created instance that Reload
 * replaces.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 活动配置 积分组
    /// </summary>
    public sealed class CActvScoreGroup : ConfigBase<CActvScoreGroup, CActvScoreGroupCfg, int>, IConfig<CActvScoreGroupCfg, int>, ICfgBase, ICfgProtoBase
    {
        /// <summary>
        /// 资源文件路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvScoreGroup.bytes";
        /// <summary>
        /// Bare name of the asset; the loader uses AssetPath.
        /// </summary>
        public const string FileName = "ActvScoreGroup.bytes";

        /// <summary>
        /// Cached table for all static members; null until first needed.
        /// </summary>
        private static CActvScoreGroup sInstance;

        /// <summary>
        /// 查看静态实例
        /// </summary>
        public static CActvScoreGroup Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// ⚠️访问下标器(编辑器请改用Configs.TryGetValue)
        /// </summary>
        /// <param name="typeID">typeID</param>
        public static CActvScoreGroupCfg I(int typeID)
        {
            // Gives null for an unknown key and for an entry that had no value message.
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
                return null;
            return cfg;
        }

        /// <summary>
        /// 获得当前行数
        /// </summary>
        public static int Count => Instance.Configs.Count;

        /// <summary>
        /// 判断是否含有
        /// </summary>
        /// <param name="typeID">typeID</param>
        public static bool ContainsKey(int typeID)
        {
            // Presence check only; the stored row can be null.
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// ⚠️重置
        /// </summary>
        public static void Reload()
        {
            // Replaces the table eagerly; older references keep the previous data.
            sInstance = CreateInstance(AssetPath);
        }

        /// <summary>
        /// 行数
        /// </summary>

        public int CfgCount { get; }

        /// <summary>
        /// 配置集合
        /// </summary>

        public IReadOnlyDictionary<int, CActvScoreGroupCfg> Configs { get; }

        /// <summary>
        /// 这个积分组包含的任务编号集合
        /// </summary>

        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }

        /// <summary>
        /// Tag 8 is the count, 18 the row map (field 2) and 26 the content map (field 3), both
        /// length-delimited. Unmatched tags are skipped until ReadTag returns 0.
        /// </summary>
        public CActvScoreGroup(CodedInputStream reader)
        {
            CfgCount = 0;
            var tmp_Configs = new Dictionary<int, CActvScoreGroupCfg>();
            // The content map is never pre-sized; only the row map uses the count.
            var tmp_ContentIndexIds = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // Pre-sizes only for a positive count seen before the first row, e.g.
                            // 8 gives capacity 8; otherwise the current dictionary and its entries
                            // stay.
                            if (CfgCount > 0 && tmp_Configs.Count == 0)
                            {
                                tmp_Configs = new Dictionary<int, CActvScoreGroupCfg>(CfgCount);
                            }
                        }
                        break;
                    case 16 + 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Missing key defaults to 0, missing value to null.
                                int key = 0;
                                CActvScoreGroupCfg val = null;
                                uint tag_Configs;
                                while ((tag_Configs = reader.ReadTag()) != 0)
                                {
                                    switch (tag_Configs)
                                    {
                                        case 8:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 16 + 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    // The row reads its four varint fields from the
                                                    // reader, and ReadMessageEnd then closes the nested
                                                    // value.
                                                    val = new CActvScoreGroupCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Dictionary.Add throws ArgumentException on a duplicate key,
                                // which stops the load.
                                tmp_Configs.Add(key, val);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    // Content map entries follow the same key/value layout as rows, with a list
                    // message as the value.
                    case 24 + 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CListInt32InnerMessage val = null;
                                uint tag_ContentIndexIds;
                                while ((tag_ContentIndexIds = reader.ReadTag()) != 0)
                                {
                                    switch (tag_ContentIndexIds)
                                    {
                                        case 8:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 16 + 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    // The list message parses its own contents from the
                                                    // reader; nothing here inspects them.
                                                    val = new CListInt32InnerMessage(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Same duplicate-key and null-value rules as the row map.
                                tmp_ContentIndexIds.Add(key, val);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Both maps are published only after the whole stream has been read.
            Configs = tmp_Configs;
            ContentIndexIds = tmp_ContentIndexIds;
        }
    }

    /// <summary>
    /// 活动配置 积分组
    /// </summary>
    public sealed class CActvScoreGroupCfg : ICfgProtoBase
    {
        /// <summary>
        /// Reads one score-group row from fields 1 to 4, tags 8, 16, 24 and 32, all varint int32.
        /// </summary>
        public CActvScoreGroupCfg(CodedInputStream reader)
        {
            // Each property starts at 0 and keeps that value when its field is absent.
            ID = 0;
            ScoreGroup = 0;
            AimScore = 0;
            Reward = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            ID = reader.ReadInt32();
                        }
                        break;
                    case 16:
                        {
                            ScoreGroup = reader.ReadInt32();
                        }
                        break;
                    case 24:
                        {
                            AimScore = reader.ReadInt32();
                        }
                        break;
                    case 32:
                        {
                            Reward = reader.ReadInt32();
                        }
                        break;
                    default:
                        // Any other field in the row is skipped, leaving the four properties as
                        // read.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        #region Propertys
        /// <summary>
        /// 积分组实例
        /// </summary>

        public int ID { get; }

        /// <summary>
        /// 积分组
        /// </summary>

        public int ScoreGroup { get; }

        /// <summary>
        /// 目标积分
        /// </summary>

        public int AimScore { get; }

        /// <summary>
        /// 奖励配置
        /// </summary>

        public int Reward { get; }
        #endregion
    }
}
