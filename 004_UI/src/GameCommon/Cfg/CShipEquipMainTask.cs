/*
 * Loads the crew equipment main-line task table from a protobuf-encoded stream and serves it
 * through a lazily created static instance. The constructor reads a row count, keyed task rows
 * parsed by CShipEquipMainTaskCfg, a map from int keys to CListInt32InnerMessage values, and a
 * maximum chapter id, skipping unknown tags. Each task row reads nine varint fields and builds its
 * custom task text lazily from a key derived from its ID. As in the other tables, I, Count and
 * ContainsKey go through Instance, whose first access runs CreateInstance(AssetPath), and Reload
 * replaces the cached table.
 */
namespace GameCommon.Cfg
{
    /// <summary>
    /// 配置寻址
    /// </summary>
    using System.Collections.Generic;

    using GARBEZO.Google.Protobuf;

    /// <summary>
    /// 船员装备主线任务
    /// </summary>
    public sealed class CShipEquipMainTask : ConfigBase<CShipEquipMainTask, CShipEquipMainTaskCfg, int>,IConfig<CShipEquipMainTaskCfg, int>
    {
        #region 配置表加载
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipEquipMainTask.bytes";
        public const string FileName = "ShipEquipMainTask.bytes";
        /// <summary>
        /// Task rows keyed by the id carried in each field 2 entry. An entry without a row message
        /// stores null.
        /// </summary>
        public IReadOnlyDictionary<int, CShipEquipMainTaskCfg> Configs { get; }
        /// <summary>
        /// Filled from field 3 entries. The value of each entry is parsed by the
        /// CListInt32InnerMessage constructor, and it is null if that entry lacks the nested
        /// message.
        /// </summary>
        public IReadOnlyDictionary<int, GameCommon.Cfg.CListInt32InnerMessage> GroupTaskIds { get; }

        /// <summary>
        /// 总章节id
        /// </summary>
        public int MaxChapterId { get; }

        /// <summary>
        /// Count from field 1, used to presize Configs only when it is positive and no rows have
        /// been read yet.
        /// </summary>
        public int CfgCount { get; }

        public CShipEquipMainTask(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new System.Collections.Generic.Dictionary<int,CShipEquipMainTaskCfg>();
            var groupTaskIdsTemp = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
        
            // Stays 0 when field 4 is absent from the data.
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
                        // The empty check keeps rows that were read before a late count field. For
                        // example, a count of 120 arriving first presizes for 120 rows.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new System.Collections.Generic.Dictionary<int,CShipEquipMainTaskCfg>(CfgCount);
                        }
                        break;
                    }
                    // Configs=2
                    case 18:
                    {
                        // Tag 18 is field 2: one entry per row, with tag 8 as key and tag 18 as
                        // the nested row.
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            CShipEquipMainTaskCfg value = null;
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
                                            value = new CShipEquipMainTaskCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                }
                            }
                            // Dictionary.Add throws on a duplicate task id, ending the load.
                            configs.Add(key, value);
                            reader.ReadMessageEnd (false);
                        }
                        break;
                    }
                    // GroupTaskIds=3
                    case 26:
                    {
                        // Tag 26 is field 3, built the same way as the row entries: tag 8 is the
                        // int key and tag 18 is a nested message.
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            CListInt32InnerMessage value = null;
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
                                            // The nested message is handed to
                                            // CListInt32InnerMessage's constructor and then closed
                                            // with ReadMessageEnd.
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                }
                            }
                            // A repeated key throws here too, so each GroupTaskIds key must appear
                            // once.
                            groupTaskIdsTemp.Add(key, value);
                            reader.ReadMessageEnd (false);
                        }
                        break;
                    }
                    // MaxChapterId=4
                    case 32:
                    {
                        // Tag 32 is field 4 varint. A repeated field keeps the last value read.
                        MaxChapterId = reader.ReadInt32();
                        break;
                    }
                }
            }
            // Both maps are exposed only through read-only interfaces, and the instance does not
            // change them after construction.
            Configs = configs;
            GroupTaskIds = groupTaskIdsTemp;
        }


        #region Singleton

        static CShipEquipMainTask sInstance;

        /// <summary>
        /// 获取单例
        /// </summary>
        public static new CShipEquipMainTask Instance => sInstance ?? (sInstance = CreateInstance (AssetPath));

        #endregion
        /// <summary>
        /// 以ID获取配置对象
        /// </summary>
        public static CShipEquipMainTaskCfg I (int typeID)
        {
            Instance.Configs.TryGetValue (typeID, out CShipEquipMainTaskCfg cfg);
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
    /// 船员装备主线任务
    /// </summary>
    public sealed class CShipEquipMainTaskCfg : ICfgProtoBase, GameCommon.Task.ITaskCfg, GameCommon.Task.ITaskCustomText
    {
        /// <summary>
        /// Cache for CustomTaskText, null until first read.
        /// </summary>
        string mCustomTaskText;
        /// <summary>
        /// 自定义任务ID
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 任务组（章节）
        /// </summary>
        public int TaskGroup { get; }

        /// <summary>
        /// 任务类型
        /// </summary>
        public int TaskType { get; }

        /// <summary>
        /// 任务目标数量
        /// </summary>
        public int Count { get; }

        /// <summary>
        /// 功能参数1
        /// </summary>
        public int Parameter1 { get; }

        /// <summary>
        /// 功能参数2
        /// </summary>
        public int Parameter2 { get; }

        /// <summary>
        /// 任务前置
        /// </summary>
        public int PreTrace { get; }

        /// <summary>
        /// 完成自定义任务获得的碎片数量
        /// </summary>
        public int Reward { get; }

        /// <summary>
        /// 激活任务的优先级序号
        /// </summary>
        public int Order { get; }

        /// <summary>
        /// All nine properties start at 0. Field 2 (tag 16) has no case and is skipped. Varint tags
        /// 8 and 24 through 80 map to fields 1 and 3 to 10, so tag 40 (5 &lt;&lt; 3) is Count and
        /// tag 80 (10 &lt;&lt; 3) is Order.
        /// </summary>
        public CShipEquipMainTaskCfg(CodedInputStream reader)
        {
            ID = 0;
            TaskGroup = 0;
            TaskType = 0;
            Count = 0;
            Parameter1 = 0;
            Parameter2 = 0;
            PreTrace = 0;
            Reward = 0;
            Order = 0;
        
            uint ___tag;
            while ((___tag = reader.ReadTag()) != 0)
            {
                switch (___tag)
                {
                    // Skipping unknown tags lets the data carry extra fields without breaking
                    // loading.
                    default:
                        reader.SkipLastField ();
                        break;
                    // ID=1
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    // TaskGroup=3
                    case 24:
                    {
                        TaskGroup = reader.ReadInt32();
                        break;
                    }
                    // TaskType=4
                    case 32:
                    {
                        TaskType = reader.ReadInt32();
                        break;
                    }
                    // Count=5
                    case 40:
                    {
                        Count = reader.ReadInt32();
                        break;
                    }
                    // Parameter1=6
                    case 48:
                    {
                        Parameter1 = reader.ReadInt32();
                        break;
                    }
                    // Parameter2=7
                    case 56:
                    {
                        Parameter2 = reader.ReadInt32();
                        break;
                    }
                    // PreTrace=8
                    case 64:
                    {
                        PreTrace = reader.ReadInt32();
                        break;
                    }
                    // Reward=9
                    case 72:
                    {
                        Reward = reader.ReadInt32();
                        break;
                    }
                    // Order=10
                    case 80:
                    {
                        Order = reader.ReadInt32();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 自定义任务文本描述
        /// </summary>
        public string CustomTaskText
        {
            get
            {
                // The key is built from ID; for example, ID 3005 gives
                // TXT_ShipEquipMainTask_CustomTaskText_3005. The result is cached unless it was
                // null, in which case each read repeats the lookup.
                if(mCustomTaskText == null)
                    mCustomTaskText = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ShipEquipMainTask_CustomTaskText_{ID}"));
                return mCustomTaskText;
            }
        }
    } // class
} // namespace
