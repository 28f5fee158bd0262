/*
 * Decodes the buff template table into one dictionary of rows and three lookup structures that are
 * read from the same stream. Field 1 is the row count, used to presize Configs. Field 2 holds
 * Configs entries, int ID to CBuffTemplateCfg. Field 3 holds Sub2ParentNumeric entries, a long
 * mapped to a long. Field 4 holds Parent2SubNumericIDs entries, a long mapped to a
 * CListInt64InnerMessage. Field 5 is a packed int list that becomes SeasonNumerics. All four are
 * assigned after the stream is read to its end. The static Instance is decoded lazily from
 * AssetPath and can be rebuilt with Reload, while I, Count and ContainsKey work on Configs only.
 */
namespace GameCommon.Cfg
{
    public sealed class CBuffTemplate : ConfigBase<CBuffTemplate, CBuffTemplateCfg, int>, IConfig<CBuffTemplateCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/BuffTemplate.bytes";
        public const string FileName = "BuffTemplate.bytes";
        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CBuffTemplateCfg> Configs { get; }

        public System.Collections.Generic.IReadOnlyDictionary<long, long> Sub2ParentNumeric { get; }

        public System.Collections.Generic.IReadOnlyDictionary<long, CListInt64InnerMessage> Parent2SubNumericIDs { get; }

        public System.Collections.Generic.IReadOnlyList<int> SeasonNumerics { get; }

        public CBuffTemplate(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;

            System.Collections.Generic.Dictionary<int, CBuffTemplateCfg> configs = new System.Collections.Generic.Dictionary<int, CBuffTemplateCfg>();

            System.Collections.Generic.Dictionary<long, long> sub2ParentNumeric = new System.Collections.Generic.Dictionary<long, long>();

            System.Collections.Generic.Dictionary<long, CListInt64InnerMessage> parent2SubNumericIDs = new System.Collections.Generic.Dictionary<long, CListInt64InnerMessage>();

            // The pooled list collects SeasonNumerics and is only valid inside this block, so the
            // final ToArray and all assignments happen before it closes.
            using (GameCommon.Pool.ListPool<int>.Get(out var cfgsBase1))
            {
                uint tag;
                // Top-level tags: 8 for the count, 18, 26 and 34 for the three map fields, and 42
                // for the packed list, for example (4 << 3) | 2 = 34. Anything else is skipped.
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        case (1 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        {
                            CfgCount = reader.ReadInt32();
                            if (CfgCount > 0)
                            {
                                // Configs is presized only while empty, so a count read after some
                                // entries does not discard them. A count of 0 or less is ignored.
                                if (configs.Count == 0)
                                {
                                    configs = new System.Collections.Generic.Dictionary<int, CBuffTemplateCfg>(CfgCount);
                                }
                            }

                            break;
                        }

                        case (2 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
                        {
                            // When ReadMessageStart returns false, the entry is skipped.
                            if (reader.ReadMessageStart())
                            {
                                // A missing key gives 0 and a missing value gives null. Either way
                                // the entry is still added.
                                var key = 0;
                                CBuffTemplateCfg value = null;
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
                                                value = new CBuffTemplateCfg(reader);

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

                                // Dictionary.Add throws on a repeated ID, aborting the load.
                                configs.Add(key, value);

                                reader.ReadMessageEnd(false);
                            }

                            break;
                        }

                        case (3 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
                        {
                            // Both key and value are read as 64-bit varints and default to 0. An
                            // entry without a value field therefore maps its key to 0, not to a
                            // missing value.
                            if (reader.ReadMessageStart())
                            {
                                var key = 0L;
                                var value = 0L;
                                uint tag2;
                                while ((tag2 = reader.ReadTag()) != 0)
                                {
                                    switch (tag2)
                                    {
                                        case (1 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                                        {
                                            key = reader.ReadInt64();
                                            break;
                                        }

                                        case (2 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                                        {
                                            value = reader.ReadInt64();
                                            break;
                                        }

                                        default:
                                        {
                                            reader.SkipLastField();
                                            break;
                                        }
                                    }
                                }

                                // A sub ID listed twice throws here, so each sub ID can have just
                                // one parent.
                                sub2ParentNumeric.Add(key, value);

                                reader.ReadMessageEnd(false);
                            }

                            break;
                        }

                        case (4 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Each value is a nested CListInt64InnerMessage decoded by its own
                                // constructor; when that field is absent, the value is null.
                                var key = 0L;
                                CListInt64InnerMessage value = null;
                                uint tag2;
                                while ((tag2 = reader.ReadTag()) != 0)
                                {
                                    switch (tag2)
                                    {
                                        case (1 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                                        {
                                            key = reader.ReadInt64();
                                            break;
                                        }

                                        case (2 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
                                        {
                                            if (reader.ReadMessageStart())
                                            {
                                                value = new CListInt64InnerMessage(reader);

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

                                // A repeated parent key throws, so all sub IDs for one parent must
                                // come in a single entry.
                                parent2SubNumericIDs.Add(key, value);

                                reader.ReadMessageEnd(false);
                            }

                            break;
                        }

                        case (5 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
                        {
                            // This is a packed repeated int32: varints are read back to back until
                            // ReachedLimit, and several field 5 blocks would append to the same
                            // list in order.
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    var _1 = reader.ReadInt32();

                                    cfgsBase1.Add(_1);
                                }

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

                // All properties are set inside the using block so the list copy is taken before
                // the pooled list is given up.
                Configs = configs;

                Sub2ParentNumeric = sub2ParentNumeric;

                Parent2SubNumericIDs = parent2SubNumericIDs;

                // ToArray copies the pooled list; if field 5 is absent, SeasonNumerics is an empty
                // array.
                SeasonNumerics = cfgsBase1.ToArray();
            }
        }

        static CBuffTemplate sInstance;

        /// <summary>
        /// The asset is read on the first access only; later accesses reuse the instance until
        /// Reload.
        /// </summary>
        public static CBuffTemplate Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        public static CBuffTemplateCfg I(int typeID)
        {
            // Returns null for an ID with no row rather than throwing.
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
            // Rebuilds every dictionary and list together. References to the old instance still
            // see the old data.
            sInstance = CreateInstance(AssetPath);
        }
    }
}
