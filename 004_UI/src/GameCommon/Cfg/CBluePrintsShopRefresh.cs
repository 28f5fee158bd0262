/*
 * Decodes the table of blueprint shop refresh rows into a read-only dictionary keyed by int ID,
 * with one CBluePrintsShopRefreshCfg per entry. The top-level field 1 gives the count used to
 * presize the dictionary. Each field 2 is a map entry holding an int key (field 1) and a nested
 * row message (field 2). The static Instance is created from AssetPath on first use and serves I,
 * Count and ContainsKey; Reload replaces it with a freshly decoded copy.
 */
namespace GameCommon.Cfg
{
    public sealed class CBluePrintsShopRefresh : ConfigBase<CBluePrintsShopRefresh, CBluePrintsShopRefreshCfg, int>, IConfig<CBluePrintsShopRefreshCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/BluePrintsShopRefresh.bytes";
        public const string FileName = "BluePrintsShopRefresh.bytes";
        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CBluePrintsShopRefreshCfg> Configs { get; }

        public CBluePrintsShopRefresh(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;

            System.Collections.Generic.Dictionary<int, CBluePrintsShopRefreshCfg> configs = new System.Collections.Generic.Dictionary<int, CBluePrintsShopRefreshCfg>();

            uint tag;
            // The top-level loop runs until ReadTag yields 0. Tag 8 is field 1 varint and tag 18
            // is field 2 length-delimited; every other tag is skipped with SkipLastField.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                    {
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0)
                        {
                            // Replacing the dictionary is allowed only before any entry is added;
                            // otherwise a count that arrives late would discard the rows already
                            // decoded. A count of 0 or less leaves the default dictionary in
                            // place.
                            if (configs.Count == 0)
                            {
                                configs = new System.Collections.Generic.Dictionary<int, CBluePrintsShopRefreshCfg>(CfgCount);
                            }
                        }

                        break;
                    }

                    case (2 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
                    {
                        // When ReadMessageStart returns false, the entry is skipped and nothing is
                        // added.
                        if (reader.ReadMessageStart())
                        {
                            // The key defaults to 0 and the value to null, so an entry missing
                            // either field is still added with that default.
                            var key = 0;
                            CBluePrintsShopRefreshCfg value = null;
                            uint tag2;
                            // The inner loop reads the entry's own fields until ReadTag yields 0,
                            // then ReadMessageEnd closes the entry.
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case (1 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }

                                    case (2 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CBluePrintsShopRefreshCfg(reader);

                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    }

                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }

                            // Add throws on a key already present, so a repeated ID fails the
                            // whole construction.
                            configs.Add(key, value);

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

            Configs = configs;
        }

        static CBluePrintsShopRefresh sInstance;

        /// <summary>
        /// The asset is decoded lazily on the first read of Instance and shared from then on.
        /// </summary>
        public static CBluePrintsShopRefresh Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        public static CBluePrintsShopRefreshCfg I(int typeID)
        {
            // Returns null for an ID with no row instead of throwing.
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
            {
                return null;
            }

            return cfg;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        public static void Reload()
        {
            // References to the previous instance keep their old data; only later reads of
            // Instance see the reloaded table.
            sInstance = CreateInstance(AssetPath);
        }
    }
}
