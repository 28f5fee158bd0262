/*
 * Loads the ActvPack table from protobuf-encoded bytes into an int-keyed lookup of CActvPackCfg
 * rows, plus a flat list of pack IDs. The constructor walks the top-level fields in one pass. A
 * row count sets the dictionary's capacity, repeated key/value entries hand each row message to
 * the CActvPackCfg constructor on the same reader, and a packed int block fills the ID list. One
 * instance is built lazily from AssetPath through the inherited CreateInstance and cached in
 * sInstance. I, Count and ContainsKey all read through that cached instance, and Reload replaces
 * it.
 */
namespace GameCommon.Cfg
{
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.Google.Protobuf;
    using GameCommon.Pool;

    /// <summary>
    /// ActvPack
    /// </summary>
    public sealed class CActvPack : ConfigBase<CActvPack, CActvPackCfg, int>, IConfig<CActvPackCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvPack.bytes";
        public const string FileName = "ActvPack.bytes";

        private static CActvPack sInstance;

        public int CfgCount { get; private set; }

        public IReadOnlyDictionary<int, CActvPackCfg> Configs { get; private set; }

        public IReadOnlyList<int> AllPackIDs { get; private set; }

        /// <summary>
        /// Each tag packs the field number and wire type as (field &lt;&lt; 3) | type, so 8 is
        /// field 1 as a varint, 18 is field 2 and 26 is field 3, both length-delimited. The loop
        /// ends when ReadTag returns 0 at the end of the input. Unrecognised tags are skipped, not
        /// rejected.
        /// </summary>
        public CActvPack(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvPackCfg> configs = new Dictionary<int, CActvPackCfg>();
            // The ID list is borrowed from a pool only for the length of this constructor, which
            // is why AllPackIDs later receives a ToArray copy instead of the list itself.
            using var _1 = Pool.ListPool<int>.Get(out var allPackIDs);
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            {
                                this.CfgCount = reader.ReadInt32();
                                // The dictionary is replaced only while it is still empty, so a
                                // count that arrives after some entries leaves the filled
                                // dictionary in place. A count of 0 or below keeps the default
                                // capacity.
                                if (CfgCount > 0 && configs.Count == 0)
                                {
                                    configs = new Dictionary<int, CActvPackCfg>(CfgCount);
                                }
                            }
                        }
                        break;
                    case 18:
                        {
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // Each entry holds its key in field 1 and its row in field 2.
                                    // A missing key stays 0, and a missing row leaves v null,
                                    // which is then stored as the value.
                                    int _ = 0;
                                    CActvPackCfg v = null;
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
                                                    // ReadMessageStart and ReadMessageEnd bracket the
                                                    // nested row, so the row constructor's own tag loop
                                                    // stops at the end of that row instead of running on
                                                    // into the rest of the table.
                                                    v = new CActvPackCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }
                                    // Dictionary.Add throws ArgumentException on a key it already
                                    // holds, so two entries with the same row ID stop construction
                                    // of the whole table.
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
                                    // Field 3 is read as a packed block of untagged int32 values
                                    // until ReachedLimit reports the end of the block. If the same
                                    // field were written unpacked, it would arrive as tag 24 and
                                    // fall to the default branch.
                                    while (!reader.ReachedLimit)
                                    {
                                        int val = reader.ReadInt32();
                                        allPackIDs.Add(val);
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
            this.AllPackIDs = allPackIDs.ToArray();
        }

        public static CActvPack Instance
        {
            get
            {
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }

        /// <summary>
        /// Returns null for an unknown typeID, and also for a key whose entry carried no row, so
        /// callers must check the result.
        /// </summary>
        public static CActvPackCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
            {
                return null;
            }
            return cfg;
        }

        /// <summary>
        /// Counts the rows actually loaded, which need not equal CfgCount, the value read from
        /// field 1.
        /// </summary>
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
        /// Only the cached reference is swapped, so code still holding the previous instance or its
        /// Configs keeps seeing the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CActvPackCfg : ICfgProtoBase
    {

        public int ID { get; private set; }

        public IReadOnlyList<int> PackList { get; private set; }

        public int FinalReward { get; private set; }

        /// <summary>
        /// ID comes from field 1 (tag 8), PackList from a packed block in field 3 (tag 26 = 3
        /// &lt;&lt; 3 | 2) and FinalReward from field 4 (tag 32). No case reads field 2, so its tag
        /// would be skipped. Fields absent from the data keep the zero defaults set first.
        /// </summary>
        public CActvPackCfg(CodedInputStream reader)
        {
            ID = 0;
            using var _1 = Pool.ListPool<int>.Get(out var packList);
            FinalReward = 0;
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
                    case 26:
                        {
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int val = reader.ReadInt32();
                                        packList.Add(val);
                                    }
                                    reader.ReadMessageEnd();
                                }
                            }
                        }
                        break;
                    case 32:
                        {
                            this.FinalReward = reader.ReadInt32();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            this.PackList = packList.ToArray();
        }
    }
}
