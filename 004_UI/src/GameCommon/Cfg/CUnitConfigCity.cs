/*
 * Loads the city unit configuration table from a protobuf stream and serves its rows by int key
 * through a lazily created static instance. The constructor reads only two fields until ReadTag
 * returns 0: a row count in field 1 and repeated map entries in field 2. Each entry holds an int
 * key and a nested CUnitConfigCityCfg, and any other tag is skipped. Instance, I, Count and
 * ContainsKey all share the cached table, and Reload replaces it.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
#region Designer generated code

namespace GameCommon.Cfg
{
    /// <summary>配置文件容器</summary>
    public sealed class CUnitConfigCity : ConfigBase<CUnitConfigCity, CUnitConfigCityCfg, int>, IConfig<CUnitConfigCityCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnitConfigCity.bytes";
        public const string FileName = "UnitConfigCity.bytes";

        /// <summary>
        /// Row count from the stream. It only sizes the dictionary and can differ from Count.
        /// </summary>
        public int CfgCount { get; }
        public global::System.Collections.Generic.IReadOnlyDictionary<int, CUnitConfigCityCfg> Configs { get; }

        public CUnitConfigCity(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            global::System.Collections.Generic.Dictionary<int, CUnitConfigCityCfg> unitConfigCityInfos = new();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Capacity is applied only before any row is added, so a late count cannot
                        // discard rows already read. A count of zero or less leaves the default
                        // dictionary.
                        if (CfgCount > 0 && unitConfigCityInfos.Count == 0)
                        {
                            unitConfigCityInfos = new global::System.Collections.Generic.Dictionary<int, CUnitConfigCityCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
							int key__ = 0;
							// Reset per entry, so an entry without field 2 stores null, and one
							// without field 1 is stored under key 0.
							CUnitConfigCityCfg value__ = default;

                            uint tag__;
                            while ((tag__ = reader.ReadTag()) != 0)
                            {
                                switch (tag__)
                                {
                                    default:
                                        reader.SkipLastField();
                                        break;
                                    case 8:
                                        key__ = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The nested row constructor consumes the row's
                                            // fields. The matching ReadMessageEnd follows before
                                            // the entry loop continues.
                                            value__ = new global::GameCommon.Cfg.CUnitConfigCityCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                }
                            }

							// A duplicate key makes Add throw, which fails the whole load instead
							// of overwriting.
							unitConfigCityInfos.Add(key__, value__);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                }
            }

            // Published only after the loop, so the read-only view is complete when exposed.
            Configs = unitConfigCityInfos;
        }

        private static CUnitConfigCity sInstance;
        /// <summary>
        /// Loads from AssetPath through the base class's CreateInstance on first access and caches
        /// the result.
        /// </summary>
        public static CUnitConfigCity Instance => sInstance ??= CreateInstance(AssetPath);
        /// <summary>
        /// Returns null for a missing key instead of throwing an exception.
        /// </summary>
        public static CUnitConfigCityCfg I(int typeID) { return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null; }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// Rereads AssetPath and replaces the cache. Callers holding the old instance keep the old
        /// data.
        /// </summary>
        public static void Reload() { sInstance = CreateInstance(AssetPath); }
    }
}

#endregion Designer generated code
