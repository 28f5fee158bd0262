/*
 * Loads the crew equipment collection table from a protobuf-encoded stream into an id-to-row
 * dictionary and an id list, served through a lazily created static instance. The constructor
 * reads a row count, keyed entries whose values are parsed by CShipEquipCollectCfg, and a packed
 * id list, skipping unknown tags. Each row holds four int fields and builds its description text
 * lazily from a key derived from its ID. The static lookups all resolve through Instance, whose
 * first access runs CreateInstance(AssetPath).
 */
namespace GameCommon.Cfg
{
    /// <summary>
    /// 配置寻址
    /// </summary>
    using GARBEZO.Google.Protobuf;

    /// <summary>
    /// 船员：装备图鉴
    /// </summary>
    public sealed class CShipEquipCollect : ConfigBase<CShipEquipCollect,CShipEquipCollectCfg,int>, IConfig<CShipEquipCollectCfg,int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipEquipCollect.bytes";
        public const string FileName = "ShipEquipCollect.bytes";

        public System.Collections.Generic.IReadOnlyDictionary<int,CShipEquipCollectCfg> Configs { get; }

        /// <summary>
        /// 所有配置ID（Configs的Keys，有序）
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> AllIDs { get; }

        /// <summary>
        /// Taken from field 1 and used only to presize the dictionary. Configs.Count is the number
        /// of entries actually read.
        /// </summary>
        public int CfgCount { get; }

        public CShipEquipCollect(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new System.Collections.Generic.Dictionary<int,CShipEquipCollectCfg>();
            // Pooled scratch list that is disposed when the constructor exits. AllIDs therefore
            // gets an array copy.
            using var idsPoolObj = GameCommon.Pool.ListPool<int>.Get(out var ids);
        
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
                        // A count seen after rows have already been added does not replace the
                        // dictionary, so no rows are lost. A count of 0 or less leaves the default
                        // dictionary.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new System.Collections.Generic.Dictionary<int,CShipEquipCollectCfg>(CfgCount);
                        }
                        break;
                    }
                    // Configs=2
                    case 18:
                    {
                        // Tag 18 (field 2, length-delimited) is one key/row entry. Inside it, tag
                        // 8 is the id and tag 18 the nested row message.
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            CShipEquipCollectCfg value = null;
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
                                            value = new CShipEquipCollectCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                }
                            }
                            // Add throws on a repeated id, so duplicate rows abort loading. A row
                            // message missing from an entry leaves a null value.
                            configs.Add(key, value);
                            reader.ReadMessageEnd (false);
                        }
                        break;
                    }
                    // AllIDs=3
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Reads packed int32 ids until the block's limit. Their order is the
                            // stream order, with no check against Configs.
                            while (!reader.ReachedLimit)
                            {
                                int elem = reader.ReadInt32();
                                ids.Add(elem);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                }
            }
            Configs = configs;
        
            AllIDs = ids.ToArray();
        }

        #region Singleton

        /// <summary>
        /// Null until Instance or Reload first creates the table.
        /// </summary>
        static CShipEquipCollect sInstance;

        /// <summary>
        /// 获取单例
        /// </summary>
        public static new CShipEquipCollect Instance => sInstance ?? (sInstance = CreateInstance (AssetPath));

        #endregion
        /// <summary>
        /// 以ID获取配置对象
        /// </summary>
        public static CShipEquipCollectCfg I (int typeID)
        {
            // Returns null for an unknown id rather than throwing.
            Instance.Configs.TryGetValue (typeID, out CShipEquipCollectCfg cfg);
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

    }

    /// <summary>
    /// 船员：装备图鉴
    /// </summary>
    public sealed class CShipEquipCollectCfg : ICfgProtoBase
    {
        /// <summary>
        /// Lazily filled cache for Des.
        /// </summary>
        string mDes;
        /// <summary>
        /// 装备图鉴ID
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 收藏装备总点数
        /// </summary>
        public int Ponits { get; }

        /// <summary>
        /// 奖励道具类型
        /// </summary>
        public int RewardType { get; }

        /// <summary>
        /// 奖励道具数量
        /// </summary>
        public int Reward { get; }

        /// <summary>
        /// Varint tags 8, 16, 24 and 32 map to fields 1 to 4. Absent fields stay 0, and a repeated
        /// field keeps its last value.
        /// </summary>
        public CShipEquipCollectCfg(CodedInputStream reader)
        {
            ID = 0;
            Ponits = 0;
            RewardType = 0;
            Reward = 0;
        
            uint ___tag;
            while ((___tag = reader.ReadTag()) != 0)
            {
                switch (___tag)
                {
                    // Any other tag is skipped, so extra columns in the data do not break loading.
                    default:
                        reader.SkipLastField ();
                        break;
                    // ID=1
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    // Ponits=2
                    case 16:
                    {
                        Ponits = reader.ReadInt32();
                        break;
                    }
                    // RewardType=3
                    case 24:
                    {
                        RewardType = reader.ReadInt32();
                        break;
                    }
                    // Reward=4
                    case 32:
                    {
                        Reward = reader.ReadInt32();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 收藏文本描述
        /// </summary>
        public string Des
        {
            get
            {
                if(mDes == null)
                    mDes = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ShipEquipCollect_Des_{ID}"));
                return mDes;
            }
        }
    } // class
} // namespace
