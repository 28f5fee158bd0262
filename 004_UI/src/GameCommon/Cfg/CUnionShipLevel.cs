/*
 * Loads the union ship level table from a protobuf stream and serves it through a lazily created
 * static instance. The constructor reads a row count (field 1), repeated map entries of an int key
 * to a CUnionShipLevelCfg (field 2), and two scalars, MaxLevel (field 3) and MaxRangeRadius (field
 * 4), until ReadTag returns 0. Unknown tags are skipped. The static accessors I, Count and
 * ContainsKey all go through Instance, so whichever is called first triggers the load.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
#region Designer generated code

namespace GameCommon.Cfg
{
    /// <summary>配置文件容器</summary>
    public sealed class CUnionShipLevel : ConfigBase<CUnionShipLevel, CUnionShipLevelCfg, int>, IConfig<CUnionShipLevelCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnionShipLevel.bytes";
        public const string FileName = "UnionShipLevel.bytes";

        public int CfgCount { get; }
        public global::System.Collections.Generic.IReadOnlyDictionary<int, CUnionShipLevelCfg> Configs { get; }

        /// <summary>
        /// Both are read as stored rather than derived from the rows, and each stays 0 when absent.
        /// </summary>
        public int MaxLevel { get; }

        public int MaxRangeRadius { get; }

        public CUnionShipLevel(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            global::System.Collections.Generic.Dictionary<int, CUnionShipLevelCfg> unionShipLevelInfos = new();
            MaxLevel = 0;
            MaxRangeRadius = 0;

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
                        // Acts only as a capacity hint while no rows exist yet. A count that
                        // arrives after rows, or a count of 0 or less, leaves the dictionary as it
                        // is so that no parsed rows are lost.
                        if (CfgCount > 0 && unionShipLevelInfos.Count == 0)
                        {
                            unionShipLevelInfos = new global::System.Collections.Generic.Dictionary<int, CUnionShipLevelCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
							// Reset for each entry, so an entry without field 1 is stored under
							// key 0.
							int key__ = 0;
							CUnionShipLevelCfg value__ = default;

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
                                            value__ = new global::GameCommon.Cfg.CUnionShipLevelCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                }
                            }

							// An entry lacking field 2 stores null under its key, and a repeated
							// key makes Add throw, failing the whole load.
							unionShipLevelInfos.Add(key__, value__);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 24:
                        MaxLevel = reader.ReadInt32();
                        break;
                    case 32:
                        MaxRangeRadius = reader.ReadInt32();
                        break;
                }
            }

            // MaxLevel and MaxRangeRadius were already set inside the loop, so only the dictionary
            // needs publishing.
            Configs = unionShipLevelInfos;
        }

        private static CUnionShipLevel sInstance;
        public static CUnionShipLevel Instance => sInstance ??= CreateInstance(AssetPath);
        /// <summary>
        /// Looks up by the map key, not by the row's own ID field, and returns null for an unknown
        /// key.
        /// </summary>
        public static CUnionShipLevelCfg I(int typeID) { return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null; }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// Rereads the asset and swaps the cached instance. Earlier references keep the old table.
        /// </summary>
        public static void Reload() { sInstance = CreateInstance(AssetPath); }
    }
}

#endregion Designer generated code
