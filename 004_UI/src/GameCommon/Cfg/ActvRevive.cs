/*
 * Loads the ActvRevive table from protobuf-encoded bytes into an int-keyed dictionary of
 * CActvReviveCfg rows and a flat list of item IDs. The constructor reads a row count that sets the
 * dictionary's capacity, then key/value row entries from field 2, then a packed int block from
 * field 3 collected in a pooled list. Row messages are parsed by CActvReviveCfg on the same
 * reader, and each row's PotionValue list is also gathered through a pooled list. The table is
 * built lazily from AssetPath and cached, and I, Count and ContainsKey read through the cached
 * instance.
 */
namespace GameCommon.Cfg
{
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.Google.Protobuf;
    using GameCommon.Pool;

    /// <summary>
    /// 附活之援助新表（ActvRevive） 配置类
    /// 用于实现将策划在策划表格中配置的实际数据进行通读、加载、验证并转换。
    /// ConfigBase基类用于IConfig、ICfgBase的属性及方法的实现。
    /// </summary>
    public sealed class CActvRevive : ConfigBase<CActvRevive, CActvReviveCfg, int>, IConfig<CActvReviveCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvRevive.bytes";
        public const string FileName = "ActvRevive.bytes";

        private static CActvRevive sInstance;

        public int CfgCount { get; private set; }

        public IReadOnlyDictionary<int, CActvReviveCfg> Configs { get; private set; }

        public IReadOnlyList<int> ReviveItemIDs { get; private set; }

        public CActvRevive(CodedInputStream reader)
        {
            // Tag 8 is the row count, tag 18 a row entry and tag 26 the packed item ID block.
            // Anything else is skipped.
            CfgCount = 0;
            Dictionary<int, CActvReviveCfg> configs = new Dictionary<int, CActvReviveCfg>();
            // The IDs gathered here under the local name allIDsForClient are published as
            // ReviveItemIDs. The list is pooled only for this constructor, so just its array copy
            // outlives it.
            using var _1 = Pool.ListPool<int>.Get(out var allIDsForClient);
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            {
                                this.CfgCount = reader.ReadInt32();
                                // Uses the count as a capacity only before the first row is added.
                                // Zero or negative counts keep the default dictionary.
                                if (CfgCount > 0 && configs.Count == 0)
                                {
                                    configs = new Dictionary<int, CActvReviveCfg>(CfgCount);
                                }
                            }
                        }
                        break;
                    case 18:
                        {
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // Entry key in field 1, row in field 2. A missing key defaults
                                    // to 0 and a missing row leaves null as the stored value.
                                    int _ = 0;
                                    CActvReviveCfg v = null;
                                    uint tag1;
                                    while ((tag1 = reader.ReadTag()) != 0)
                                    {
                                        switch (tag1)
                                        {
                                            case 8:
                                                _ = reader.ReadInt32();
                                                break;
                                            case 18:
                                                if (reader.ReadMessageStart())
                                                {
                                                    v = new CActvReviveCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }
                                    // A duplicate row key makes Dictionary.Add throw and ends the
                                    // load.
                                    configs.Add(_, v);
                                    reader.ReadMessageEnd();
                                }
                            }
                        }
                        break;
                    case 26:
                        {
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // Reads untagged int32 values until ReachedLimit marks the end
                                    // of the packed block. An unpacked form of field 3 (tag 24)
                                    // would not match and would be skipped.
                                    while (!reader.ReachedLimit)
                                    {
                                        int val = reader.ReadInt32();
                                        allIDsForClient.Add(val);
                                    }
                                    reader.ReadMessageEnd();
                                }
                            }
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            this.Configs = configs;
            // ReviveItemIDs is never null: ToArray always returns an array, even if field 3 was
            // absent.
            this.ReviveItemIDs = allIDsForClient.ToArray();
        }

        public static CActvRevive Instance
        {
            get
            {
                // Creates the table from AssetPath on first use and keeps it for every later call.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }

        /// <summary>
        /// Returns null for an unknown typeID or for an entry stored without a row.
        /// </summary>
        public static CActvReviveCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
            {
                return null;
            }
            return cfg;
        }

        public static int Count
        {
            get
            {
                return Instance.Configs.Count;
            }
        }

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Rebuilds and swaps the cached table. Earlier references, including ReviveItemIDs arrays
        /// already taken, keep the old values.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CActvReviveCfg : ICfgProtoBase
    {

        public int ID { get; private set; }

        public int BaseRate { get; private set; }

        public int AdditionalRate { get; private set; }

        public int ItemID { get; private set; }

        public IReadOnlyList<int> PotionValue { get; private set; }

        public int CodexCount { get; private set; }

        public int AssistanceCount { get; private set; }

        public int MaxReviveRate { get; private set; }

        /// <summary>
        /// Fields 1 to 4 are varints at tags 8 to 32. PotionValue is a packed block in field 5 (tag
        /// 42 = 5 &lt;&lt; 3 | 2), and fields 6 to 8 are varints at tags 48, 56 and 64.
        /// </summary>
        public CActvReviveCfg(CodedInputStream reader)
        {
            ID = 0;
            BaseRate = 0;
            AdditionalRate = 0;
            ItemID = 0;
            // Pooled for the length of the constructor. PotionValue receives a ToArray copy at the
            // end.
            using var _1 = Pool.ListPool<int>.Get(out var potionValue);
            CodexCount = 0;
            AssistanceCount = 0;
            MaxReviveRate = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.ID = reader.ReadInt32();
                        }
                        break;
                    case 16:
                        {
                            this.BaseRate = reader.ReadInt32();
                        }
                        break;
                    case 24:
                        {
                            this.AdditionalRate = reader.ReadInt32();
                        }
                        break;
                    case 32:
                        {
                            this.ItemID = reader.ReadInt32();
                        }
                        break;
                    case 42:
                        {
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int val = reader.ReadInt32();
                                        potionValue.Add(val);
                                    }
                                    reader.ReadMessageEnd();
                                }
                            }
                        }
                        break;
                    case 48:
                        {
                            this.CodexCount = reader.ReadInt32();
                        }
                        break;
                    case 56:
                        {
                            this.AssistanceCount = reader.ReadInt32();
                        }
                        break;
                    case 64:
                        {
                            this.MaxReviveRate = reader.ReadInt32();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // ToArray always returns an array, so PotionValue is not null even when field 5 is
            // missing.
            this.PotionValue = potionValue.ToArray();
        }
    }
}
