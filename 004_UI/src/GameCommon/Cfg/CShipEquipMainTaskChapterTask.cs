/*
 * Loads the crew equipment main-line chapter table from a protobuf-encoded stream into an
 * id-to-row dictionary plus a maximum chapter id, served through a lazily created static instance.
 * The constructor reads a row count, keyed entries whose values are parsed by
 * CShipEquipMainTaskChapterTaskCfg, and the maximum chapter id, skipping any other tag. Each
 * chapter row holds only an ID and a reward amount. Static access runs through Instance, created
 * on first use via CreateInstance(AssetPath) and replaced by Reload.
 */
namespace GameCommon.Cfg
{
    /// <summary>
    /// 配置寻址
    /// </summary>
    using System.Collections.Generic;

    using GARBEZO.Google.Protobuf;

    /// <summary>
    /// 船员装备主线任务章节
    /// </summary>
    public sealed class CShipEquipMainTaskChapterTask : ConfigBase<CShipEquipMainTaskChapterTask, CShipEquipMainTaskChapterTaskCfg, int>,IConfig<CShipEquipMainTaskChapterTaskCfg, int>
    {
        #region 配置表加载
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipEquipMainTaskChapterTask.bytes";
        public const string FileName = "ShipEquipMainTaskChapterTask.bytes";
        /// <summary>
        /// Chapter rows keyed by the entry key, which is not checked against the row's own ID. A
        /// missing row message stores null.
        /// </summary>
        public IReadOnlyDictionary<int, CShipEquipMainTaskChapterTaskCfg> Configs { get; }

        /// <summary>
        /// 章节总数量
        /// </summary>
        public int MaxChapterId { get; }

        /// <summary>
        /// Declared row count from field 1. It only sizes the dictionary and is not compared with
        /// the number of rows read.
        /// </summary>
        public int CfgCount { get; }

        public CShipEquipMainTaskChapterTask(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new System.Collections.Generic.Dictionary<int,CShipEquipMainTaskChapterTaskCfg>();
        
            // Defaults to 0 when field 3 is missing.
            MaxChapterId = 0;

            uint ___tag;
            while ((___tag = reader.ReadTag()) != 0)
            {
                switch (___tag)
                {
                    default:
                        reader.SkipLastField ();
                        break;
                    // Count=1
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Presizing is skipped once rows exist, so a count arriving after entries
                        // does not drop them. A count of 0 or less is ignored.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new System.Collections.Generic.Dictionary<int,CShipEquipMainTaskChapterTaskCfg>(CfgCount);
                        }
                        break;
                    }
                    // Configs=2
                    case 18:
                    {
                        // Each tag 18 entry holds tag 8 for the key and tag 18 for the nested
                        // chapter row.
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            CShipEquipMainTaskChapterTaskCfg value = null;
                            uint ___tag2;
                            while ((___tag2 = reader.ReadTag()) != 0)
                            {
                                switch (___tag2)
                                {
                                    default:
                                        reader.SkipLastField ();
                                        break;

                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CShipEquipMainTaskChapterTaskCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                }
                            }
                            // Add throws on a repeated chapter id, so one bad duplicate stops the
                            // whole table from loading.
                            configs.Add(key, value);
                            reader.ReadMessageEnd (false);
                        }
                        break;
                    }
                    // MaxChapterId=3
                    case 24:
                    {
                        // Tag 24 is field 3 varint. The value comes straight from the data and is
                        // not derived from the rows.
                        MaxChapterId = reader.ReadInt32();
                        break;
                    }
                }
            }
            Configs = configs;
        }


        #region Singleton

        /// <summary>
        /// Null until first access. Reload overwrites it without touching instances already handed
        /// out.
        /// </summary>
        static CShipEquipMainTaskChapterTask sInstance;

        /// <summary>
        /// 获取单例
        /// </summary>
        public static new CShipEquipMainTaskChapterTask Instance => sInstance ?? (sInstance = CreateInstance (AssetPath));

        #endregion
        /// <summary>
        /// 以ID获取配置对象
        /// </summary>
        public static CShipEquipMainTaskChapterTaskCfg I (int typeID)
        {
            // An unknown chapter id returns null.
            Instance.Configs.TryGetValue (typeID, out CShipEquipMainTaskChapterTaskCfg cfg);
            return cfg;
        }

        /// <summary>
        /// 配置数量
        /// </summary>
        public static int Count { get => Instance.Configs.Count; }

        /// <summary>
        /// 是否包含某个配置
        /// </summary>
        public static bool ContainsKey (int typeID) => Instance.Configs.ContainsKey (typeID);

        /// <summary>
        /// 重新加载配置
        /// </summary>
        public static void Reload () => sInstance = CreateInstance (AssetPath);
        #endregion

    }

    /// <summary>
    /// 船员装备主线任务章节
    /// </summary>
    public sealed class CShipEquipMainTaskChapterTaskCfg : ICfgProtoBase
    {
        /// <summary>
        /// 章节ID
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 完成后章节任务奖励的碎片数量
        /// </summary>
        public int ChapterTaskReward { get; }

        /// <summary>
        /// Tag 8 (field 1) sets ID and tag 16 (field 2) sets ChapterTaskReward. Either stays 0 if
        /// absent, and unknown tags are skipped.
        /// </summary>
        public CShipEquipMainTaskChapterTaskCfg(CodedInputStream reader)
        {
            ID = 0;
            ChapterTaskReward = 0;
        
            uint ___tag;
            while ((___tag = reader.ReadTag()) != 0)
            {
                switch (___tag)
                {
                    default:
                        reader.SkipLastField ();
                        break;
                    // ID=1
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    // ChapterTaskReward=2
                    case 16:
                    {
                        ChapterTaskReward = reader.ReadInt32();
                        break;
                    }
                }
            }
        }

    } // class
} // namespace
