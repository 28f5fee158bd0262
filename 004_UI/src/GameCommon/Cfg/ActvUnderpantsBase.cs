/*
 * Loads the ActvUnderpantsBase table from a protobuf-encoded config asset into a read-only
 * dictionary keyed by column id, and serves it through a lazily created static instance. The
 * constructor reads an optional row count to pre-size the dictionary, then decodes each map
 * entry's nested message with CActvUnderpantsBaseCfg. Static lookups load the asset on first use,
 * and Reload replaces it.
 */
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    public sealed class CActvUnderpantsBase : ConfigBase<CActvUnderpantsBase, CActvUnderpantsBaseCfg, int>, IConfig<CActvUnderpantsBaseCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvUnderpantsBase.bytes";
        public const string FileName = "ActvUnderpantsBase.bytes";

        /// <summary>
        /// Set by the first Instance access or by Reload; all static members read through it.
        /// </summary>
        private static CActvUnderpantsBase sInstance;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvUnderpantsBaseCfg> Configs { get; }

        public CActvUnderpantsBase(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvUnderpantsBaseCfg> _Configs_temp = new Dictionary<int, CActvUnderpantsBaseCfg>();
            uint tag;
            while (0 != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                case 8: // CfgCount
                    {
                        CfgCount = reader.ReadInt32();
                        // The dictionary is pre-sized only if no rows have been added yet; for
                        // example, a count of 5 gives capacity 5, and rows read earlier are never
                        // dropped.
                        if(CfgCount > 0 && _Configs_temp.Count == 0)
                        {
                            _Configs_temp = new Dictionary<int, CActvUnderpantsBaseCfg>(CfgCount);
                        }
                    }
                    break;
                case 18: // Configs
                    {
                        if (reader.ReadMessageStart())
                        {
                            int Config_columnid = 0;
                            CActvUnderpantsBaseCfg Config_temp = default;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8: // Config.columnid
                                        Config_columnid = reader.ReadInt32();
                                        break;
                                    case 18: // Config.Config
                                        if (reader.ReadMessageStart())
                                        {
                                            Config_temp = new CActvUnderpantsBaseCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A missing key field stores the row under 0, and a repeated key makes
                            // Add throw, ending the load.
                            _Configs_temp.Add(Config_columnid, Config_temp);
                            reader.ReadMessageEnd();
                        }

                    }
                    break;

                default:
                    reader.SkipLastField();
                    break;
                }
            }

            Configs = _Configs_temp;
        }

        public static CActvUnderpantsBase Instance
        {
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        /// <summary>
        /// Returns null when typeID is not a key, or when the entry for that key held no row
        /// message.
        /// </summary>
        public static CActvUnderpantsBaseCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CActvUnderpantsBaseCfg cfg))
            {
                return null;
            }
            return cfg;
        }

        public static int Count
        {
            get { return Instance.Configs.Count; }
        }

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One row holding an ID and a reward value, both read once from a nested message.
    /// </summary>
    public sealed class CActvUnderpantsBaseCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int FinalReward { get; }

        public CActvUnderpantsBaseCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Both fields default to 0 when their tag is absent from the row.
            ID = 0;
            FinalReward = 0;
            uint tag;
            while (0 != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                case 8: // ID
                    ID = reader.ReadInt32();
                 break;
                case 16: // FinalReward
                    FinalReward = reader.ReadInt32();
                 break;

                // Tags other than 8 and 16 (fields 1 and 2 as varints) are skipped, so extra
                // fields in the asset do not break the load.
                default:
                 reader.SkipLastField();
                 break;
                }
            }
        }
    }
}
