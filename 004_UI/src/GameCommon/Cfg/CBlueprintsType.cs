/*
 * Decodes the blueprint type table into two read-only dictionaries. Configs maps an int ID to a
 * CBlueprintsTypeCfg. ClasseInfos maps an int to a CAllClasseInfos. The top-level field 1 is a
 * count used to presize Configs. Field 2 holds Configs map entries and field 3 holds ClasseInfos
 * entries, and both use the same key/value entry layout. The static Instance is decoded from
 * AssetPath on first use. I, Count and ContainsKey read only Configs, while ClasseInfos is reached
 * through Instance. Reload rebuilds both dictionaries together.
 */
namespace GameCommon.Cfg
{
    public sealed class CBlueprintsType : ConfigBase<CBlueprintsType, CBlueprintsTypeCfg, int>, IConfig<CBlueprintsTypeCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/BlueprintsType.bytes";
        public const string FileName = "BlueprintsType.bytes";
        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CBlueprintsTypeCfg> Configs { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CAllClasseInfos> ClasseInfos { get; }

        public CBlueprintsType(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;

            System.Collections.Generic.Dictionary<int, CBlueprintsTypeCfg> configs = new System.Collections.Generic.Dictionary<int, CBlueprintsTypeCfg>();

            // ClasseInfos is never presized. The count in field 1 only affects Configs.
            System.Collections.Generic.Dictionary<int, CAllClasseInfos> classeInfos = new System.Collections.Generic.Dictionary<int, CAllClasseInfos>();

            uint tag;
            // The loop ends when ReadTag yields 0. Tags 8, 18 and 26 are fields 1, 2 and 3, since
            // (3 << 3) | 2 = 26; any other tag is skipped.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                    {
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0)
                        {
                            // Configs is replaced only while it is still empty, so a count that
                            // arrives after some field 2 entries keeps those entries. A count of 0
                            // or less keeps the default dictionary.
                            if (configs.Count == 0)
                            {
                                configs = new System.Collections.Generic.Dictionary<int, CBlueprintsTypeCfg>(CfgCount);
                            }
                        }

                        break;
                    }

                    case (2 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
                    {
                        // When ReadMessageStart returns false, the entry is skipped.
                        if (reader.ReadMessageStart())
                        {
                            // An entry without a key is stored under 0, and one without a value
                            // stores null.
                            var key = 0;
                            CBlueprintsTypeCfg value = null;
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
                                            value = new CBlueprintsTypeCfg(reader);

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

                            // A duplicate ID makes Dictionary.Add throw, which ends the whole
                            // load.
                            configs.Add(key, value);

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }

                    case (3 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // This entry reuses the same layout as field 2, with key in field 1
                            // and nested message in field 2, but the value is decoded by
                            // CAllClasseInfos.
                            var key = 0;
                            CAllClasseInfos value = null;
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
                                            value = new CAllClasseInfos(reader);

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

                            // As with Configs, a repeated key throws, and a missing value is
                            // stored as null.
                            classeInfos.Add(key, value);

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

            // Both dictionaries are published only after every top-level field has been read.
            Configs = configs;

            ClasseInfos = classeInfos;
        }

        static CBlueprintsType sInstance;

        /// <summary>
        /// The first access decodes the asset, and later accesses share the result until Reload.
        /// </summary>
        public static CBlueprintsType Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        public static CBlueprintsTypeCfg I(int typeID)
        {
            // Unknown IDs give null rather than an exception.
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
            // Swaps in a freshly decoded instance. Callers holding the old one, or its
            // dictionaries, keep the earlier data.
            sInstance = CreateInstance(AssetPath);
        }
    }
}
