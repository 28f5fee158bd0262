/*
 * Loads the union trap table from a protobuf stream and exposes it through a lazily created static
 * instance. The constructor reads tags until ReadTag returns 0. Field 1 gives a row count used to
 * pre-size the dictionary, field 2 repeats once per row as a map entry of an int key and a
 * CUnionTrapCfg, and fields 3 and 4 carry MinLevel and MaxLevel. Unknown tags are skipped, and the
 * static helpers all reach the data through Instance.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
#region Designer generated code

namespace GameCommon.Cfg
{
    /// <summary>配置文件容器</summary>
    public sealed class CUnionTrap : ConfigBase<CUnionTrap, CUnionTrapCfg, int>, IConfig<CUnionTrapCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnionTrap.bytes";
        public const string FileName = "UnionTrap.bytes";

        /// <summary>
        /// Row count from field 1. It only sizes the dictionary and can differ from Count.
        /// </summary>
        public int CfgCount { get; }
        public global::System.Collections.Generic.IReadOnlyDictionary<int, CUnionTrapCfg> Configs { get; }

        /// <summary>
        /// Read as stored from fields 3 and 4, each 0 when absent. Nothing here checks them against
        /// the rows' Lv values.
        /// </summary>
        public int MinLevel { get; }
        public int MaxLevel { get; }
        public CUnionTrap(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            global::System.Collections.Generic.Dictionary<int, CUnionTrapCfg> unionTrapInfos = new();
            MinLevel = 0;
            MaxLevel = 0;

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
                        // Pre-sizes only while the dictionary is empty, so rows parsed before the
                        // count arrives are kept. A count of 0 or less keeps the default
                        // dictionary.
                        if (CfgCount > 0 && unionTrapInfos.Count == 0)
                        {
                            unionTrapInfos = new global::System.Collections.Generic.Dictionary<int, CUnionTrapCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Reset per entry, so an entry without field 1 is stored under key 0.
                            int key__ = 0;
                            CUnionTrapCfg value__ = default;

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
                                            value__ = new global::GameCommon.Cfg.CUnionTrapCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                }
                            }

                            // A missing value field stores null, and a repeated key throws from
                            // Add and stops the load.
                            unionTrapInfos.Add(key__, value__);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 24:
                        MinLevel = reader.ReadInt32();
                        break;
                    case 32:
                        MaxLevel = reader.ReadInt32();
                        break;
                }
            }

            // Only the dictionary needs publishing, since the level bounds were assigned during
            // the loop.
            Configs = unionTrapInfos;
        }

        private static CUnionTrap sInstance;
        public static CUnionTrap Instance => sInstance ??= CreateInstance(AssetPath);
        /// <summary>
        /// Returns null for an unknown key. The first call of this or any other static member loads
        /// the asset.
        /// </summary>
        public static CUnionTrapCfg I(int typeID) { return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null; }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// Forces a fresh read of the asset. Previously obtained Instance references keep the old
        /// data.
        /// </summary>
        public static void Reload() { sInstance = CreateInstance(AssetPath); }
    }
}

#endregion Designer generated code
