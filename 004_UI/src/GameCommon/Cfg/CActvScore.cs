/*
 * Loads the activity score table from a protobuf asset into an int-keyed dictionary and serves it
 * through a lazily created static instance. The table constructor reads an optional row count and
 * repeated key/value entries, and builds a CActvScoreCfg from each value message on the shared
 * reader. Each row carries an ID, a score group and three packed int lists under tags 26, 34 and
 * 42 (fields 3 to 5). The lists are gathered in pooled lists and copied into arrays before the
 * constructor returns.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 活动配置 分数
    /// </summary>
    public sealed class CActvScore : ConfigBase<CActvScore, CActvScoreCfg, int>, IConfig<CActvScoreCfg, int>, ICfgBase, ICfgProtoBase
    {
        /// <summary>
        /// 资源文件路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvScore.bytes";
        /// <summary>
        /// Bare name of the asset; loading goes through AssetPath.
        /// </summary>
        public const string FileName = "ActvScore.bytes";

        /// <summary>
        /// Cached table shared by all static members; filled lazily or replaced by Reload.
        /// </summary>
        private static CActvScore sInstance;

        /// <summary>
        /// 查看静态实例
        /// </summary>
        public static CActvScore Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// ⚠️访问下标器(编辑器请改用Configs.TryGetValue)
        /// </summary>
        /// <param name="typeID">typeID</param>
        public static CActvScoreCfg I(int typeID)
        {
            // Null for an absent key or for an entry stored without a value.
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
            // A present key may still hold a null row.
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// ⚠️重置
        /// </summary>
        public static void Reload()
        {
            // Loads immediately; callers holding the previous instance keep its data.
            sInstance = CreateInstance(AssetPath);
        }

        /// <summary>
        /// 行数
        /// </summary>

        public int CfgCount { get; }

        /// <summary>
        /// 配置集合
        /// </summary>

        public IReadOnlyDictionary<int, CActvScoreCfg> Configs { get; }

        /// <summary>
        /// Tag 8 (field 1, varint) is the row count; tag 18 (field 2, length-delimited) is one map
        /// entry. Any other tag is skipped, and the loop stops when ReadTag returns 0.
        /// </summary>
        public CActvScore(CodedInputStream reader)
        {
            CfgCount = 0;
            var tmp_Configs = new Dictionary<int, CActvScoreCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // A count of 25 read before any entry gives a dictionary with capacity
                            // 25. A count of 0 or less, or one read after entries, changes
                            // nothing.
                            if (CfgCount > 0 && tmp_Configs.Count == 0)
                            {
                                tmp_Configs = new Dictionary<int, CActvScoreCfg>(CfgCount);
                            }
                        }
                        break;
                    case 16 + 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // An entry with no key field lands under 0; one with no value
                                // stores null.
                                int key = 0;
                                CActvScoreCfg val = null;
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
                                                    // The row constructor consumes the value's fields;
                                                    // ReadMessageEnd closes the value message before the
                                                    // entry loop continues.
                                                    val = new CActvScoreCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Duplicate keys make Add throw ArgumentException, aborting the
                                // whole table load.
                                tmp_Configs.Add(key, val);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = tmp_Configs;
        }
    }

    /// <summary>
    /// 活动配置 分数
    /// </summary>
    public sealed class CActvScoreCfg : ICfgProtoBase
    {
        /// <summary>
        /// Reads one score row: tag 8 is the ID and 16 the score group, while 26, 34 and 42 are
        /// packed lists; other tags are skipped.
        /// </summary>
        public CActvScoreCfg(CodedInputStream reader)
        {
            ID = 0;
            ScoreGroup = 0;
            // All three pooled handles are disposed at constructor exit, so each list must be
            // copied out by ToArray before then.
            using var pooled_TaskID = ListPool<int>.Get(out var tmp_TaskID);
            using var pooled_TaskTypes = ListPool<int>.Get(out var tmp_TaskTypes);
            using var pooled_ServerTaskIDs = ListPool<int>.Get(out var tmp_ServerTaskIDs);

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
                    // Tag 26 is field 3 as a packed field: varints are read until ReachedLimit,
                    // then ReadMessageEnd closes the length-delimited block.
                    case 24 + 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // An unpacked element (tag 24) would not match any case and would
                                // be skipped.
                                while (!reader.ReachedLimit)
                                {
                                    int tmp = reader.ReadInt32();
                                    tmp_TaskID.Add(tmp);
                                }
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    case 32 + 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    int tmp = reader.ReadInt32();
                                    tmp_TaskTypes.Add(tmp);
                                }
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    // Tag 42 is (5 << 3) | 2, the packed list for field 5.
                    case 40 + 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    int tmp = reader.ReadInt32();
                                    tmp_ServerTaskIDs.Add(tmp);
                                }
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // The arrays are copies, so an absent field yields an empty array, and repeated blocks
            // of one field are concatenated in stream order.
            TaskID = tmp_TaskID.ToArray();
            TaskTypes = tmp_TaskTypes.ToArray();
            ServerTaskIDs = tmp_ServerTaskIDs.ToArray();
        }

        #region Propertys
        /// <summary>
        /// 编号
        /// </summary>

        public int ID { get; }

        /// <summary>
        /// 积分组
        /// </summary>

        public int ScoreGroup { get; }

        /// <summary>
        /// 客户端任务ID
        /// </summary>

        public IReadOnlyList<int> TaskID { get; }

        /// <summary>
        /// 任务类型
        /// </summary>

        public IReadOnlyList<int> TaskTypes { get; }

        /// <summary>
        /// 后台任务ID
        /// </summary>

        public IReadOnlyList<int> ServerTaskIDs { get; }
        #endregion
    }
}
