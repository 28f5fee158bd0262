/*
 * Loads the crew star-group reward table from a protobuf-encoded stream into an id-to-row
 * dictionary and an id list, and serves it through a lazily created static instance. The
 * constructor walks the top-level tags and reads three things: a row count, keyed entries whose
 * values are parsed by the CShipALLStarsRewardCfg constructor, and a packed list of ids. Unknown
 * tags are skipped. The static helpers all go through Instance, so the first use creates the table
 * via CreateInstance(AssetPath), and Reload replaces it with a freshly created one.
 */
namespace GameCommon.Cfg
{
    /// <summary>
    /// 配置寻址
    /// </summary>
    using GARBEZO.Google.Protobuf;

    /// <summary>
    /// 船员:星级组奖励集合
    /// </summary>
    public sealed class CShipALLStarsReward : ConfigBase<CShipALLStarsReward,CShipALLStarsRewardCfg,int>, IConfig<CShipALLStarsRewardCfg,int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipALLStarsReward.bytes";
        public const string FileName = "ShipALLStarsReward.bytes";

        /// <summary>
        /// Filled from field 2 entries. An entry whose value message is absent is stored with a
        /// null value, so a present key can still yield null.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int,CShipALLStarsRewardCfg> Configs { get; }

        /// <summary>
        /// 所有配置ID（Configs的Keys，有序）
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> AllIDs { get; }

        /// <summary>
        /// Row count exactly as written in field 1, not counted from the entries. It can differ
        /// from Configs.Count if the data disagrees with itself.
        /// </summary>
        public int CfgCount { get; }

        public CShipALLStarsReward(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new System.Collections.Generic.Dictionary<int,CShipALLStarsRewardCfg>();
            // The pooled list is only scratch space and is disposed when the constructor returns,
            // so AllIDs must hold the copy made by ToArray, never the list itself.
            using var idsPoolObj = GameCommon.Pool.ListPool<int>.Get(out var ids);
        
            uint ___tag;
            // Tags follow the protobuf wire format, (field << 3) | wire type, so 8 is field 1
            // varint, 18 is field 2 length-delimited and 26 is field 3 length-delimited. The loop
            // ends when ReadTag returns 0.
            while ((___tag = reader.ReadTag()) != 0)
            {
                switch (___tag)
                {
                    default:
                        // Unknown fields are skipped rather than rejected, so data carrying extra
                        // columns still loads.
                        reader.SkipLastField ();
                        break;
                    // Count=1
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Presizing happens only while the dictionary is still empty, so rows
                        // already read are kept if field 1 arrives after field 2. A zero or
                        // negative count leaves the default dictionary. For example, a count of 50
                        // read first gives a capacity of 50.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new System.Collections.Generic.Dictionary<int,CShipALLStarsRewardCfg>(CfgCount);
                        }
                        break;
                    }
                    // Configs=2
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // An entry that omits its key gets key 0, and one that omits its row
                            // gets null.
                            var key = 0;
                            CShipALLStarsRewardCfg value = null;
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
                                            value = new CShipALLStarsRewardCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                }
                            }
                            // Dictionary.Add throws on a repeated key, so two entries with the
                            // same id abort the whole load.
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
                            // The packed int32 values are read one after another until the entry's
                            // limit is reached. An empty block adds nothing.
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
        
            // Ids keep their order in the stream. Nothing here sorts them or checks them against
            // the keys of Configs.
            AllIDs = ids.ToArray();
        }

        #region Singleton

        /// <summary>
        /// Backing field for Instance. It stays null until Instance is first read or Reload runs.
        /// </summary>
        static CShipALLStarsReward sInstance;

        /// <summary>
        /// 获取单例
        /// </summary>
        public static new CShipALLStarsReward Instance => sInstance ?? (sInstance = CreateInstance (AssetPath));

        #endregion
        /// <summary>
        /// 以ID获取配置对象
        /// </summary>
        public static CShipALLStarsRewardCfg I (int typeID)
        {
            Instance.Configs.TryGetValue (typeID, out CShipALLStarsRewardCfg cfg);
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
    /// 船员:星级组奖励集合
    /// </summary>
    public sealed class CShipALLStarsRewardCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// ALL星达成条件
        /// </summary>
        public int ALLStarsCondition { get; }

        /// <summary>
        /// 星级组奖励
        /// </summary>
        public int StarsReward { get; }

        /// <summary>
        /// Each property starts at 0 and is replaced by its varint field: tag 8 is Id, 16 is
        /// ALLStarsCondition and 24 is StarsReward. A field repeated in the data keeps its last
        /// value, and an absent field stays 0.
        /// </summary>
        public CShipALLStarsRewardCfg(CodedInputStream reader)
        {
            Id = 0;
            ALLStarsCondition = 0;
            StarsReward = 0;
        
            uint ___tag;
            while ((___tag = reader.ReadTag()) != 0)
            {
                switch (___tag)
                {
                    default:
                        reader.SkipLastField ();
                        break;
                    // Id=1
                    case 8:
                    {
                        Id = reader.ReadInt32();
                        break;
                    }
                    // ALLStarsCondition=2
                    case 16:
                    {
                        ALLStarsCondition = reader.ReadInt32();
                        break;
                    }
                    // StarsReward=3
                    case 24:
                    {
                        StarsReward = reader.ReadInt32();
                        break;
                    }
                }
            }
        }

    } // class
} // namespace
