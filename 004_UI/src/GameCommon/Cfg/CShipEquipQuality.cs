/*
 * Loads the crew equipment quality table from a protobuf-encoded stream into a dictionary of
 * CShipEquipQualityCfg rows keyed by int, served through a lazily created static instance. The
 * constructor reads a row count and keyed entries, skipping any other tag. Lookups go through
 * Instance, which is created by CreateInstance(AssetPath) on first access and replaced by Reload.
 */
namespace GameCommon.Cfg
{
    /// <summary>
    /// 配置寻址
    /// </summary>
    using GARBEZO.Google.Protobuf;

    /// <summary>
    /// 船员装备品质数据
    /// </summary>
    public sealed class CShipEquipQuality : ConfigBase<CShipEquipQuality,CShipEquipQualityCfg,int>, IConfig<CShipEquipQualityCfg,int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipEquipQuality.bytes";
        public const string FileName = "ShipEquipQuality.bytes";

        public System.Collections.Generic.IReadOnlyDictionary<int,CShipEquipQualityCfg> Configs { get; }

        /// <summary>
        /// Count from field 1, used only to presize Configs while it is still empty.
        /// </summary>
        public int CfgCount { get; }

        public CShipEquipQuality(CodedInputStream reader)
        {
            CfgCount = 0;
            // Replaced by a presized dictionary if a positive count arrives before any row.
            // Otherwise this default one is kept.
            var configs = new System.Collections.Generic.Dictionary<int,CShipEquipQualityCfg>();
        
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
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new System.Collections.Generic.Dictionary<int,CShipEquipQualityCfg>(CfgCount);
                        }
                        break;
                    }
                    // Configs=2
                    case 18:
                    {
                        // Tag 18 entries hold a varint key under tag 8 and the nested row under
                        // tag 18. Anything else inside an entry is skipped.
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            CShipEquipQualityCfg value = null;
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
                                            value = new CShipEquipQualityCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                }
                            }
                            // Add throws on a duplicate key, ending the load. An entry without a
                            // row stores null under its key.
                            configs.Add(key, value);
                            reader.ReadMessageEnd (false);
                        }
                        break;
                    }
                }
            }
            Configs = configs;
        
        }

        #region Singleton

        /// <summary>
        /// Cached table, null until Instance or Reload assigns it.
        /// </summary>
        static CShipEquipQuality sInstance;

        /// <summary>
        /// 获取单例
        /// </summary>
        public static new CShipEquipQuality Instance => sInstance ?? (sInstance = CreateInstance (AssetPath));

        #endregion
        /// <summary>
        /// 以ID获取配置对象
        /// </summary>
        public static CShipEquipQualityCfg I (int typeID)
        {
            // TryGetValue's default out value makes unknown ids return null.
            Instance.Configs.TryGetValue (typeID, out CShipEquipQualityCfg cfg);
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
} // namespace
