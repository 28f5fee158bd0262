/*
 * Decodes a protobuf-encoded table of blueprint shop rows into a read-only dictionary keyed by int
 * ID. The constructor walks the top-level fields. Field 1 carries the row count, which is used to
 * presize the dictionary. Each field 2 is one map entry: its own field 1 is the key, and its field
 * 2 is a nested message that the CBluePrintsShopCfg constructor reads. The static members keep one
 * shared instance, built on first use from AssetPath through CreateInstance, and answer lookups
 * against it; Reload swaps in a newly built instance.
 */
namespace GameCommon.Cfg
{
    public sealed class CBluePrintsShop : ConfigBase<CBluePrintsShop, CBluePrintsShopCfg, int>, IConfig<CBluePrintsShopCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/BluePrintsShop.bytes";
        public const string FileName = "BluePrintsShop.bytes";
        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CBluePrintsShopCfg> Configs { get; }

        public CBluePrintsShop(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;

            System.Collections.Generic.Dictionary<int, CBluePrintsShopCfg> configs = new System.Collections.Generic.Dictionary<int, CBluePrintsShopCfg>();

            uint tag;
            // The loop ends when ReadTag yields 0. A tag is the field number shifted left three
            // bits, OR'd with the wire type, so field 1 as a varint is 8 and field 2 as
            // length-delimited is 18. Any other tag goes to the default branch and is skipped, so
            // unknown fields never stop the decode.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                    {
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0)
                        {
                            // The dictionary is presized only while it is still empty, because if
                            // the count arrived after some entries, replacing it would drop the
                            // rows already added. A zero or negative count keeps the default-sized
                            // dictionary.
                            if (configs.Count == 0)
                            {
                                configs = new System.Collections.Generic.Dictionary<int, CBluePrintsShopCfg>(CfgCount);
                            }
                        }

                        break;
                    }

                    case (2 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
                    {
                        // When ReadMessageStart returns false, nothing is read or added for this
                        // entry.
                        if (reader.ReadMessageStart())
                        {
                            // An entry without a key field is stored under key 0. An entry without
                            // a value field stores null for its key.
                            var key = 0;
                            CBluePrintsShopCfg value = null;
                            uint tag2;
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
                                            value = new CBluePrintsShopCfg(reader);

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

                            // Dictionary.Add throws on a duplicate key, so two entries with the
                            // same ID abort the whole load rather than one overwriting the other.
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

        static CBluePrintsShop sInstance;

        /// <summary>
        /// The asset is only read on the first access. Every later access returns the same object
        /// until Reload replaces it.
        /// </summary>
        public static CBluePrintsShop Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        public static CBluePrintsShopCfg I(int typeID)
        {
            // An unknown ID gives null instead of throwing. Callers that need to tell a missing
            // row from a null-valued entry can check ContainsKey first.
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
            // Builds a new instance straight away. Code that kept a reference to the old Instance
            // or its Configs goes on reading the old data.
            sInstance = CreateInstance(AssetPath);
        }
    }
}
