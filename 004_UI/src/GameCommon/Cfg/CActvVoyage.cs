/*
 * Loads the ActvVoyage table from a protobuf-encoded config asset and serves it through a lazily
 * created static instance. The CActvVoyage constructor reads an optional row count, row entries
 * keyed by column id and decoded by CActvVoyageCfg, and packed blocks of int32 item IDs. The rows
 * become a read-only dictionary, and the IDs become an array that keeps the order of the stream.
 * Static lookups load the asset on first use, and Reload replaces it.
 */
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    public sealed class CActvVoyage : ConfigBase<CActvVoyage, CActvVoyageCfg, int>, IConfig<CActvVoyageCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvVoyage.bytes";
        public const string FileName = "ActvVoyage.bytes";

        private static CActvVoyage sInstance;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvVoyageCfg> Configs { get; }
        /// <summary>
        /// Holds every int32 from the field 3 blocks in stream order; duplicates are kept, since
        /// nothing filters them.
        /// </summary>
        public IReadOnlyList<int> AllVoyageItemIDs { get; }

        public CActvVoyage(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvVoyageCfg> _Configs_temp = new Dictionary<int, CActvVoyageCfg>();
            // Takes a list from ListPool for gathering IDs; the using scope is disposed when the
            // constructor returns.
            using var _AllVoyageItemIDs_scope = GameCommon.Pool.ListPool<int>.Get(out var _AllVoyageItemIDs_temp);
            uint tag;
            while (0 != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                case 8: // CfgCount
                    {
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes the row dictionary only while it is empty; a count of 8 gives
                        // 8 slots, and rows already read are kept.
                        if(CfgCount > 0 && _Configs_temp.Count == 0)
                        {
                            _Configs_temp = new Dictionary<int, CActvVoyageCfg>(CfgCount);
                        }
                    }
                    break;
                case 18: // Configs
                    {
                        if (reader.ReadMessageStart())
                        {
                            int Config_columnid = 0;
                            CActvVoyageCfg Config_temp = default;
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
                                            Config_temp = new CActvVoyageCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A missing key stores the row under 0, and a repeated key makes Add
                            // throw, ending the load.
                            _Configs_temp.Add(Config_columnid, Config_temp);
                            reader.ReadMessageEnd();
                        }

                    }
                    break;
                // Tag 26 is field 3 as a length-delimited packed block of int32 values.
                case 26: // repeat AllVoyageItemIDs
                    {
                        if (reader.ReadMessageStart())
                        {
                            // ReachedLimit becomes true at the end of the block, so every value in
                            // it is read. For example, a block holding 4, 7 and 9 appends 4, 7 and
                            // 9 in that order, and further blocks append to the same list.
                            while (!reader.ReachedLimit)
                            {
                                int _AllVoyageItemIDs_elem_temp = reader.ReadInt32();
                                _AllVoyageItemIDs_temp.Add(_AllVoyageItemIDs_elem_temp);
                            }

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
            // The IDs are copied into an array, so the stored list does not depend on the pooled
            // list, whose scope ends with the constructor.
            AllVoyageItemIDs = _AllVoyageItemIDs_temp.ToArray();
        }

        public static CActvVoyage Instance
        {
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        /// <summary>
        /// Returns the row for typeID, or null when no entry has that key.
        /// </summary>
        public static CActvVoyageCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CActvVoyageCfg cfg))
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
}
