/*
 * Loads the dwarf-rescue activity table from a protobuf-encoded asset and serves it through a
 * lazily built static instance. The constructor reads a row count that can pre-size the row map,
 * then three maps sent as repeated key/value entry messages. These are rows keyed by int,
 * CListInt32InnerMessage values keyed by int, and a plain int-to-int map whose value is an inline
 * varint rather than a nested message. Rows and list messages are constructed from the shared
 * reader while it is inside their value message, and ReadMessageEnd after each one closes that
 * level. Each row also derives three display texts from its ID on first read and caches them.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Cfg;
using GameCommon.Task;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 活动配置：救援矮人
    /// </summary>
    public sealed class CActvSaveDwarves : ConfigBase<CActvSaveDwarves, CActvSaveDwarvesCfg, int>, IConfig<CActvSaveDwarvesCfg, int>, ICfgBase, ICfgProtoBase
    {
        /// <summary>
        /// 资源文件路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvSaveDwarves.bytes";
        /// <summary>
        /// Bare name of the asset; the loader itself goes through AssetPath.
        /// </summary>
        public const string FileName = "ActvSaveDwarves.bytes";

        /// <summary>
        /// Cached table, created by the first read of Instance or replaced by Reload.
        /// </summary>
        private static CActvSaveDwarves sInstance;

        /// <summary>
        /// 查看静态实例
        /// </summary>
        public static CActvSaveDwarves Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// ⚠️访问下标器(编辑器请改用Configs.TryGetValue)
        /// </summary>
        /// <param name="typeID">typeID</param>
        public static CActvSaveDwarvesCfg I(int typeID)
        {
            // Returns null both for an absent key and for a key whose entry had no value message.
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
            // True even when the stored row is null.
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// ⚠️重置
        /// </summary>
        public static void Reload()
        {
            // Loads a new table immediately; rows fetched from the old instance are not updated.
            sInstance = CreateInstance(AssetPath);
        }

        /// <summary>
        /// 行数
        /// </summary>

        public int CfgCount { get; }

        /// <summary>
        /// 配置集合
        /// </summary>

        public IReadOnlyDictionary<int, CActvSaveDwarvesCfg> Configs { get; }

        /// <summary>
        /// 对应编号
        /// </summary>

        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupInfos { get; }

        /// <summary>
        /// 对应编号
        /// </summary>

        public IReadOnlyDictionary<int, int> GroupParam2IDs { get; }

        /// <summary>
        /// Top-level tags: 8 is the count (field 1, varint), while 18, 26 and 34 are fields 2, 3
        /// and 4 with wire type 2, the three maps. Any other tag is skipped.
        /// </summary>
        public CActvSaveDwarves(CodedInputStream reader)
        {
            CfgCount = 0;
            var tmp_Configs = new Dictionary<int, CActvSaveDwarvesCfg>();
            var tmp_GroupInfos = new Dictionary<int, CListInt32InnerMessage>();
            var tmp_GroupParam2IDs = new Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // Pre-sizes only when the count is positive and no row was added yet:
                            // a count of 40 read first gives capacity 40, but a count read after
                            // rows leaves the filled dictionary alone.
                            if (CfgCount > 0 && tmp_Configs.Count == 0)
                            {
                                tmp_Configs = new Dictionary<int, CActvSaveDwarvesCfg>(CfgCount);
                            }
                        }
                        break;
                    case 16 + 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // An entry lacking a key field is stored under 0; one lacking a
                                // value is stored with null.
                                int key = 0;
                                CActvSaveDwarvesCfg val = null;
                                uint tag_Configs;
                                // Loops over the entry's own fields until ReadTag returns 0.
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
                                                    // The row constructor reads the nested value's
                                                    // fields itself; ReadMessageEnd then returns the
                                                    // reader to the entry level.
                                                    val = new CActvSaveDwarvesCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // A duplicate key makes Dictionary.Add throw ArgumentException and
                                // stops the load.
                                tmp_Configs.Add(key, val);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    // Field 3 (tag 26): int keys mapped to list messages, using the same entry
                    // layout as the row map.
                    case 24 + 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CListInt32InnerMessage val = null;
                                uint tag_GroupInfos;
                                while ((tag_GroupInfos = reader.ReadTag()) != 0)
                                {
                                    switch (tag_GroupInfos)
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
                                                    // The list message parses itself from the reader;
                                                    // this loader does not look at its contents.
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
                                // Same duplicate and null-value rules as the row map.
                                tmp_GroupInfos.Add(key, val);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    // Field 4 (tag 34) maps int to int. Its value is read inline under tag 16
                    // (field 2 varint), not as a nested message, so an entry without a value maps
                    // its key to 0.
                    case 32 + 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                int val = 0;
                                uint tag_GroupParam2IDs;
                                while ((tag_GroupParam2IDs = reader.ReadTag()) != 0)
                                {
                                    switch (tag_GroupParam2IDs)
                                    {
                                        case 8:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 16:
                                            {
                                                val = reader.ReadInt32();
                                            }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Key and value both default to 0, so an empty entry adds key 0,
                                // and a second empty entry would throw on the duplicate.
                                tmp_GroupParam2IDs.Add(key, val);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    default:
                        // Top-level fields with other tags are skipped.
                        reader.SkipLastField();
                        break;
                }
            }
            // All three maps are published only after the whole stream has been read.
            Configs = tmp_Configs;
            GroupInfos = tmp_GroupInfos;
            GroupParam2IDs = tmp_GroupParam2IDs;
        }
    }

    /// <summary>
    /// 活动配置：救援矮人
    /// </summary>
    public sealed class CActvSaveDwarvesCfg : ICfgProtoBase, ITaskCfg
    {
        /// <summary>
        /// Reads one rescue task row. Field numbers are not contiguous: tags 64, 112 and 136
        /// (fields 8, 14 and 17) have no case and go to SkipLastField, as do any other unmatched
        /// tags.
        /// </summary>
        public CActvSaveDwarvesCfg(CodedInputStream reader)
        {
            ID = 0;
            ContentID = 0;
            TaskType = 0;
            Count = 0;
            Parameter1 = 0;
            Parameter2 = 0;
            PreTrace = 0;
            // Starting values: numbers 0, OpenIntel false and both ship strings empty; a row keeps
            // these for any field the data omits.
            OpenIntel = false;
            FallowShip = 0;
            DKShipModel = "";
            DKShipImage = "";
            NeedHero = 0;
            SaveReward = 0;
            GiftReward = 0;
            ClaimCondition = 0;
            DialogueID = 0;
            PackID = 0;
            AtkHero = 0;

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
                            ContentID = reader.ReadInt32();
                        }
                        break;
                    case 24:
                        {
                            TaskType = reader.ReadInt32();
                        }
                        break;
                    case 32:
                        {
                            Count = reader.ReadInt32();
                        }
                        break;
                    case 40:
                        {
                            Parameter1 = reader.ReadInt32();
                        }
                        break;
                    case 48:
                        {
                            Parameter2 = reader.ReadInt32();
                        }
                        break;
                    case 56:
                        {
                            PreTrace = reader.ReadInt32();
                        }
                        break;
                    case 72:
                        {
                            // Tag 72 is field 9, a varint decoded as bool.
                            OpenIntel = reader.ReadBool();
                        }
                        break;
                    case 80:
                        {
                            FallowShip = reader.ReadInt32();
                        }
                        break;
                    case 90:
                        {
                            // Tag 90 is field 11 with wire type 2, a length-delimited string.
                            // string.Intern returns the pooled instance, so rows naming the same
                            // model share one string object.
                            DKShipModel = string.Intern(reader.ReadString());
                        }
                        break;
                    case 98:
                        {
                            // Tag 98 is field 12, decoded and interned the same way as the model
                            // name.
                            DKShipImage = string.Intern(reader.ReadString());
                        }
                        break;
                    case 104:
                        {
                            NeedHero = reader.ReadInt32();
                        }
                        break;
                    case 120:
                        {
                            SaveReward = reader.ReadInt32();
                        }
                        break;
                    // From field 16 on, tags exceed 127 and take two bytes as varints; 128 is (16
                    // << 3) with wire type 0.
                    case 128:
                        {
                            GiftReward = reader.ReadInt32();
                        }
                        break;
                    case 144:
                        {
                            // Tag 144 is field 18; 152, 160 and 168 below are fields 19, 20 and
                            // 21.
                            ClaimCondition = reader.ReadInt32();
                        }
                        break;
                    case 152:
                        {
                            DialogueID = reader.ReadInt32();
                        }
                        break;
                    case 160:
                        {
                            PackID = reader.ReadInt32();
                        }
                        break;
                    case 168:
                        {
                            AtkHero = reader.ReadInt32();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Three independent caches for the ID-based texts; null means not resolved yet.
        /// </summary>
        private string mCustomTaskText;
        private string mSaveHeroDesc;
        private string mConditionDesc;

        #region Propertys
        /// <summary>
        /// 编号
        /// </summary>

        public int ID { get; }

        /// <summary>
        /// 任务组编号
        /// </summary>

        public int ContentID { get; }

        /// <summary>
        /// 任务类型
        /// </summary>

        public int TaskType { get; }

        /// <summary>
        /// 统计次数
        /// </summary>

        public int Count { get; }

        /// <summary>
        /// 参数1
        /// </summary>

        public int Parameter1 { get; }

        /// <summary>
        /// 参数2
        /// </summary>

        public int Parameter2 { get; }

        /// <summary>
        /// 前置任务追踪(-1 区主线完成)
        /// </summary>

        public int PreTrace { get; }

        /// <summary>
        /// 开启情报
        /// </summary>

        public bool OpenIntel { get; }

        /// <summary>
        /// 救援之后登场的DK船
        /// </summary>

        public int FallowShip { get; }

        /// <summary>
        /// DK船的模型
        /// </summary>

        [ClientOnly]
        public string DKShipModel { get; } = "";

        /// <summary>
        /// DK船的图标
        /// </summary>

        [ClientOnly]
        public string DKShipImage { get; } = "";

        /// <summary>
        /// 需要达成的英雄ID
        /// </summary>

        public int NeedHero { get; }

        /// <summary>
        /// 达成任务：直接发送物品
        /// </summary>

        public int SaveReward { get; }

        /// <summary>
        /// 达成任务：获得礼包
        /// </summary>

        public int GiftReward { get; }

        /// <summary>
        /// 礼包领取条件
        /// </summary>

        public int ClaimCondition { get; }

        /// <summary>
        /// 对话ID
        /// </summary>

        [ClientOnly]
        public int DialogueID { get; }

        /// <summary>
        /// 强制换装
        /// </summary>

        public int PackID { get; }

        /// <summary>
        /// 影响出击编队
        /// </summary>

        public int AtkHero { get; }
        #endregion


        /// <summary>
        /// Resolved on first read: ID 12 gives the key TXT_ActvSaveDwarves_CustomTaskText_12, which
        /// is interned and passed to CfgHelper.CheckAndConvertCfgTxtToEmpty, and the result is kept
        /// in mCustomTaskText.
        /// </summary>
        public string CustomTaskText
        {
            get
            {
                // The helper is called again on later reads only while the cached value is still
                // null.
                if(mCustomTaskText == null)
                {
                    mCustomTaskText = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvSaveDwarves_CustomTaskText_{ID}"));
                }
                return mCustomTaskText;
            }
        }
        /// <summary>
        /// Same lazy pattern with its own key prefix, e.g. ID 12 gives
        /// TXT_ActvSaveDwarves_SaveHeroDesc_12. Reading one text never resolves the other two.
        /// </summary>
        public string SaveHeroDesc
        {
            get
            {
                if(mSaveHeroDesc == null)
                {
                    mSaveHeroDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvSaveDwarves_SaveHeroDesc_{ID}"));
                }
                return mSaveHeroDesc;
            }
        }
        /// <summary>
        /// Same pattern again, e.g. ID 12 gives TXT_ActvSaveDwarves_ConditionDesc_12, cached in
        /// mConditionDesc.
        /// </summary>
        public string ConditionDesc
        {
            get
            {
                if(mConditionDesc == null)
                {
                    mConditionDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvSaveDwarves_ConditionDesc_{ID}"));
                }
                return mConditionDesc;
            }
        }
    }
}
