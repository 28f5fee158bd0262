/*
 * Loads the mail type table from protobuf data into a read-only map from int key to CMailTypeCfg
 * and serves it through a lazily created static instance. Field 1 declares a count used to
 * pre-size the map. Each field-2 message adds one entry, whose nested value is parsed by the
 * CMailTypeCfg constructor. Static lookups go through Instance, which is built from AssetPath on
 * first access and swapped by Reload.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// 通用邮件类型配置表
    public sealed partial class CMailType : ConfigBase<CMailType, CMailTypeCfg, int>, IConfig<CMailTypeCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/MailType.bytes";
        public const string FileName = "MailType.bytes";
        private static CMailType sInstance;
        /// <summary>
        /// Declared count from field 1. It only sizes the map and can differ from the static Count.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CMailTypeCfg> Configs { get; }
    }
    public sealed partial class CMailType : ConfigBase<CMailType, CMailTypeCfg, int>, IConfig<CMailTypeCfg, int>
    {
        public CMailType(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CMailTypeCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // The map is replaced only while it is empty, so late counts never drop
                        // entries. CfgCount 6 read first gives a capacity of 6.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CMailTypeCfg>(CfgCount);
                        }

                        continue;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // A missing field 1 files the entry under key 0, and a missing field 2
                            // stores null.
                            int key = default;
                            CMailTypeCfg value = default;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0)
                            {
                                switch (entryTag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        continue;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CMailTypeCfg(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        continue;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        continue;
                                    }
                                }
                            }

                            // Dictionary.Add throws ArgumentException if a key repeats, aborting
                            // the load.
                            configs.Add(key, value);
                            reader.ReadMessageEnd();
                        }

                        continue;
                    }
                    default:
                    {
                        // Top-level fields other than 1 and 2 are skipped.
                        reader.SkipLastField();
                        continue;
                    }
                }
            }

            Configs = configs;
        }

        public static CMailType Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for a type id not in the map.
        /// </summary>
        public static CMailTypeCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var value) ? value : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Existing references to the old instance keep the old map after this swap.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
