/*
 * Loads the dwarf-rescue base settings table from a protobuf asset into an int-keyed dictionary
 * reached through a lazily created static instance. The table constructor reads an optional row
 * count and repeated key/value entry messages, handing each value message to
 * CActvSaveDwarvesBaseCfg. Each row reads two ints, two packed int lists and a dialogue ID. The
 * lists are gathered into pooled temporary lists and copied into arrays before the pooled handles
 * are disposed at the end of the row constructor.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 活動配置:救援矮人基础设置
    /// </summary>
    public sealed class CActvSaveDwarvesBase : ConfigBase<CActvSaveDwarvesBase, CActvSaveDwarvesBaseCfg, int>, IConfig<CActvSaveDwarvesBaseCfg, int>, ICfgBase, ICfgProtoBase
    {
        /// <summary>
        /// 资源文件路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvSaveDwarvesBase.bytes";
        /// <summary>
        /// Bare name of the asset; loading uses AssetPath.
        /// </summary>
        public const string FileName = "ActvSaveDwarvesBase.bytes";

        /// <summary>
        /// Cached table; Instance fills it on first use and Reload overwrites it.
        /// </summary>
        private static CActvSaveDwarvesBase sInstance;

        /// <summary>
        /// 查看静态实例
        /// </summary>
        public static CActvSaveDwarvesBase Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// ⚠️访问下标器(编辑器请改用Configs.TryGetValue)
        /// </summary>
        /// <param name="typeID">typeID</param>
        public static CActvSaveDwarvesBaseCfg I(int typeID)
        {
            // Returns null for an unknown key and for an entry that had no value message.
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
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// ⚠️重置
        /// </summary>
        public static void Reload()
        {
            // Builds a new table at once; rows obtained earlier still belong to the old one.
            sInstance = CreateInstance(AssetPath);
        }

        /// <summary>
        /// 行数
        /// </summary>

        public int CfgCount { get; }

        /// <summary>
        /// 配置集合
        /// </summary>

        public IReadOnlyDictionary<int, CActvSaveDwarvesBaseCfg> Configs { get; }

        /// <summary>
        /// Reads tag 8 as the count (field 1) and tag 18 as map entries (field 2,
        /// length-delimited), skipping every other tag until ReadTag returns 0.
        /// </summary>
        public CActvSaveDwarvesBase(CodedInputStream reader)
        {
            CfgCount = 0;
            var tmp_Configs = new Dictionary<int, CActvSaveDwarvesBaseCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // Only a positive count read before any entry replaces the dictionary
                            // with a pre-sized one, so entries already read are never discarded.
                            if (CfgCount > 0 && tmp_Configs.Count == 0)
                            {
                                tmp_Configs = new Dictionary<int, CActvSaveDwarvesBaseCfg>(CfgCount);
                            }
                        }
                        break;
                    case 16 + 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Key defaults to 0 and value to null for entries that omit those
                                // fields.
                                int key = 0;
                                CActvSaveDwarvesBaseCfg val = null;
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
                                                    // The row parses its own fields from the shared
                                                    // reader; ReadMessageEnd afterwards closes the
                                                    // nested value.
                                                    val = new CActvSaveDwarvesBaseCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // A repeated key throws ArgumentException from Dictionary.Add and
                                // aborts the load.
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
    /// 活動配置:救援矮人 基础设置
    /// </summary>
    public sealed class CActvSaveDwarvesBaseCfg : ICfgProtoBase
    {
        /// <summary>
        /// Reads one base row: tags 8 and 16 are the ID and HeroID, 26 and 34 are packed lists
        /// (fields 3 and 4), and 40 is the dialogue ID (field 5).
        /// </summary>
        public CActvSaveDwarvesBaseCfg(CodedInputStream reader)
        {
            ID = 0;
            HeroID = 0;
            // The pooled handles are disposed when the constructor exits, which is why the lists
            // are copied out with ToArray first and the properties never hold the pooled lists.
            using var pooled_HeroIDs = ListPool<int>.Get(out var tmp_HeroIDs);
            using var pooled_PackIDs = ListPool<int>.Get(out var tmp_PackIDs);
            DialogueID = 0;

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
                            HeroID = reader.ReadInt32();
                        }
                        break;
                    // Packed encoding: one length-delimited field holds consecutive varints, read
                    // one by one until the reader reports ReachedLimit. An unpacked element under
                    // tag 24 matches no case and is skipped.
                    case 24 + 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    int tmp = reader.ReadInt32();
                                    // If the packed field appears more than once, later values are
                                    // appended to the same list.
                                    tmp_HeroIDs.Add(tmp);
                                }
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    case 32 + 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Same packed read for field 4; an absent field leaves the list
                                // empty.
                                while (!reader.ReachedLimit)
                                {
                                    int tmp = reader.ReadInt32();
                                    tmp_PackIDs.Add(tmp);
                                }
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    case 40:
                        {
                            DialogueID = reader.ReadInt32();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Copies into arrays, so an absent list becomes an empty array, never null.
            HeroIDs = tmp_HeroIDs.ToArray();
            PackIDs = tmp_PackIDs.ToArray();
        }

        #region Propertys
        /// <summary>
        /// id
        /// </summary>

        public int ID { get; }

        /// <summary>
        /// 英雄ID
        /// </summary>

        public int HeroID { get; }

        /// <summary>
        /// 英雄IDS
        /// </summary>

        public IReadOnlyList<int> HeroIDs { get; }

        /// <summary>
        /// 出场带的语音涂装id
        /// </summary>

        public IReadOnlyList<int> PackIDs { get; }

        /// <summary>
        /// 对话ID
        /// </summary>

        [ClientOnly]
        public int DialogueID { get; }
        #endregion
    }
}
