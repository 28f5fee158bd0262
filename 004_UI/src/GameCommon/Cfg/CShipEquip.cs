/*
 * Loads the crew equipment table from a protobuf-encoded stream and exposes three things through a
 * lazily created static instance: an id-to-row dictionary, an int-to-int map named ComposeIds, and
 * an ordered list of equipment types. The constructor reads a row count, keyed row entries parsed
 * by CShipEquipCfg, key/value pair entries for ComposeIds, and a packed list of types, skipping
 * any other tag. Each CShipEquipCfg row reads scalar fields and four packed int lists, and builds
 * its display name lazily from a text key derived from its ID. Lookups go through Instance, so the
 * first access creates the table via CreateInstance(AssetPath), and Reload swaps in a new one.
 */
namespace GameCommon.Cfg
{
    /// <summary>
    /// 配置寻址
    /// </summary>
    using GARBEZO.Google.Protobuf;

    /// <summary>
    /// 船员装备集合
    /// </summary>
    public sealed class CShipEquip : ConfigBase<CShipEquip,CShipEquipCfg,int>, IConfig<CShipEquipCfg,int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipEquip.bytes";
        public const string FileName = "ShipEquip.bytes";

        public System.Collections.Generic.IReadOnlyDictionary<int,CShipEquipCfg> Configs { get; }

        /// <summary>
        ///  品质映射
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int,int> ComposeIds { get; }

        /// <summary>
        /// 所有类型（有序）
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> EquipTypes { get; }

        /// <summary>
        /// Count from field 1, used only to presize Configs. Configs.Count reflects the entries
        /// that were actually read.
        /// </summary>
        public int CfgCount { get; }

        public CShipEquip(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new System.Collections.Generic.Dictionary<int,CShipEquipCfg>();
            // Filled from field 3 entries, each carrying an int key (tag 8) and an int value (tag
            // 16). A missing key or value is stored as 0.
            var composeIdsTemp = new System.Collections.Generic.Dictionary<int,int>();
            // Scratch list from the pool, disposed at the end of the constructor. EquipTypes keeps
            // an array copy so nothing refers to the pooled list afterwards.
            using var equipTypesPoolObj = GameCommon.Pool.ListPool<int>.Get(out var equipTypes);
        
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
                        // The empty check keeps already-read rows from being discarded when the
                        // count field comes late in the stream. With a count of 0 or less, the
                        // default-sized dictionary stays.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new System.Collections.Generic.Dictionary<int,CShipEquipCfg>(CfgCount);
                        }
                        break;
                    }
                    // Configs=2
                    case 18:
                    {
                        // Tag 18 is field 2, length-delimited: one key/row pair per occurrence, so
                        // the table is a sequence of these entries.
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            CShipEquipCfg value = null;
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
                                            value = new CShipEquipCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                }
                            }
                            // A duplicate id makes Dictionary.Add throw, which stops loading of
                            // the whole table.
                            configs.Add(key, value);
                            reader.ReadMessageEnd (false);
                        }
                        break;
                    }
                    // ComposeIds=3
                    case 26:
                    {
                        // Tag 26 is field 3. Each occurrence is one small message with varint key
                        // and varint value, read until ReadTag reports 0.
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            var value = 0;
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
                                    case 16:
                                    {
                                        value = reader.ReadInt32();
                                        break;
                                    }
                                }
                            }
                            // Add throws on a repeated key here as well, so every ComposeIds key
                            // must be unique in the data.
                            composeIdsTemp.Add(key, value);
                            reader.ReadMessageEnd (false);
                        }
                        break;
                    }
                    // EquipTypes=4
                    case 34:
                    {
                        // Tag 34 is field 4, a packed block of int32 values. The loop consumes
                        // values until the block's limit, so a block of 3 values appends 3 types.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int elem = reader.ReadInt32();
                                equipTypes.Add(elem);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                }
            }
            Configs = configs;
            ComposeIds = composeIdsTemp;
        
            // The array keeps the order in which types appear in the stream. No sorting happens
            // here.
            EquipTypes = equipTypes.ToArray();
        }

        #region Singleton

        /// <summary>
        /// Holds the loaded table. Reload overwrites it, while references to the previous instance
        /// still see the old data.
        /// </summary>
        static CShipEquip sInstance;

        /// <summary>
        /// 获取单例
        /// </summary>
        public static new CShipEquip Instance => sInstance ?? (sInstance = CreateInstance (AssetPath));

        #endregion
        /// <summary>
        /// 以ID获取配置对象
        /// </summary>
        public static CShipEquipCfg I (int typeID)
        {
            // A missing id yields null through TryGetValue's default out value.
            Instance.Configs.TryGetValue (typeID, out CShipEquipCfg cfg);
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
    /// 船员装备集合
    /// </summary>
    public sealed class CShipEquipCfg : ICfgProtoBase
    {
        /// <summary>
        /// Cache for Name. It stays null until Name is first read.
        /// </summary>
        string mName;
        /// <summary>
        /// 船员装备ID
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 保护
        /// </summary>
        public bool Protect { get; }

        /// <summary>
        /// 船员装备类型
        /// </summary>
        public int EquipType { get; }

        /// <summary>
        /// DK小图标
        /// </summary>
        [ClientOnly]
        public string DKIcon { get; }

        /// <summary>
        /// 船员装备品质
        /// </summary>
        public int EquipQuality { get; }

        /// <summary>
        /// 词条组ID列表
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> TermGroupID { get; }

        /// <summary>
        /// 各词条组随机权重
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> RandomTermGroupWeight { get; }

        /// <summary>
        /// 船员词条ID列表
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> ShipTermID { get; }

        /// <summary>
        /// 词条数值基础ID列表
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> TermBaseNumID { get; }

        /// <summary>
        /// 是否可分解
        /// </summary>
        public bool DecomposeLimit { get; }

        /// <summary>
        /// Scalars start at their defaults and are replaced by their tags. Field 2 (tag 16) has no
        /// case, so it is skipped like any unknown tag.
        /// </summary>
        public CShipEquipCfg(CodedInputStream reader)
        {
            DKIcon = "";
            ID = 0;
            Protect = false;
            EquipType = 0;
            DKIcon = "";
            EquipQuality = 0;
            // Four pooled scratch lists, one per packed field. Each is copied to an array before
            // the constructor returns and the using declarations dispose them.
            using var termGroupIDPoolObj = GameCommon.Pool.ListPool<int>.Get(out var termGroupID);
            using var randomTermGroupWeightPoolObj = GameCommon.Pool.ListPool<int>.Get(out var randomTermGroupWeight);
            using var shipTermIDPoolObj = GameCommon.Pool.ListPool<int>.Get(out var shipTermID);
            using var termBaseNumIDPoolObj = GameCommon.Pool.ListPool<int>.Get(out var termBaseNumID);
        
            DecomposeLimit = false;
        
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
                    // Protect=3
                    case 24:
                    {
                        // Tag 24 is field 3 varint. ReadBool treats any nonzero varint as true.
                        Protect = reader.ReadBool();
                        break;
                    }
                    // EquipType=4
                    case 32:
                    {
                        EquipType = reader.ReadInt32();
                        break;
                    }
                    // DKIcon=5
                    case 42:
                    {
                        // Interning makes rows with the same icon string share one string
                        // instance.
                        DKIcon = string.Intern(reader.ReadString());
                        break;
                    }
                    // EquipQuality=6
                    case 48:
                    {
                        EquipQuality = reader.ReadInt32();
                        break;
                    }
                    // TermGroupID=7
                    case 58:
                    {
                        // Tags 58, 66, 74 and 82 are fields 7 to 10, each a packed int32 block
                        // read until its limit. Repeated blocks for the same field append to the
                        // same list.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int elem = reader.ReadInt32();
                                termGroupID.Add(elem);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // RandomTermGroupWeight=8
                    case 66:
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int elem = reader.ReadInt32();
                                randomTermGroupWeight.Add(elem);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // ShipTermID=9
                    case 74:
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int elem = reader.ReadInt32();
                                shipTermID.Add(elem);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // TermBaseNumID=10
                    case 82:
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int elem = reader.ReadInt32();
                                termBaseNumID.Add(elem);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // DecomposeLimit=11
                    case 88:
                    {
                        // Tag 88 is field 11 varint. It stays false when absent.
                        DecomposeLimit = reader.ReadBool();
                        break;
                    }
                }
            }
            // The arrays are independent of the pooled lists, so the properties stay valid after
            // the lists are disposed.
            TermGroupID = termGroupID.ToArray();
            RandomTermGroupWeight = randomTermGroupWeight.ToArray();
            ShipTermID = shipTermID.ToArray();
            TermBaseNumID = termBaseNumID.ToArray();
        }

        /// <summary>
        /// 船员装备名称
        /// </summary>
        public string Name
        {
            get
            {
                // The text key is built from ID; for example, ID 1001 gives
                // TXT_ShipEquip_Name_1001. The helper's result is cached, so later reads skip the
                // lookup unless the result was null.
                if(mName == null)
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ShipEquip_Name_{ID}"));
                return mName;
            }
        }
    } // class
} // namespace
