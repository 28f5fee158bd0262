/*
 * Decodes the wishing pool reward table from a protobuf byte asset into two read-only lookups.
 * Configs holds rows decoded by CActvWishingPoolRewardCfg, keyed by each entry's own key.
 * Group2IDs maps ints to lists decoded by CListInt32InnerMessage. The table constructor reads all
 * top-level fields in one pass and sends each entry to a dictionary according to its tag. Static
 * accessors create the shared instance on first use and serve lookups from it until Reload
 * replaces it.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// One reward row. Fields absent from its bytes leave the int properties at 0 and SReward
    /// false.
    /// </summary>
    public sealed class CActvWishingPoolRewardCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int Group { get; }
        public int ItemID { get; }
        public int ItemNum { get; }
        public bool SReward { get; }
        public int Order { get; }

        public CActvWishingPoolRewardCfg(CodedInputStream reader)
        {
            ID = 0;
            Group = 0;
            ItemID = 0;
            ItemNum = 0;
            SReward = false;
            Order = 0;
            uint tag;
            // Tags 8 to 48 are fields 1 to 6, all varints. SReward is the only bool and comes from
            // field 5 (tag 40), where any nonzero varint reads as true.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        Group = reader.ReadInt32();
                        break;
                    case 24:
                        ItemID = reader.ReadInt32();
                        break;
                    case 32:
                        ItemNum = reader.ReadInt32();
                        break;
                    case 40:
                        SReward = reader.ReadBool();
                        break;
                    case 48:
                        Order = reader.ReadInt32();
                        break;
                    default:
                        // Unrecognised tags are skipped, so extra columns do not break decoding.
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }

    public sealed class CActvWishingPoolReward : ConfigBase<CActvWishingPoolReward, CActvWishingPoolRewardCfg, int>, IConfig<CActvWishingPoolRewardCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvWishingPoolReward.bytes";
        public const string FileName = "ActvWishingPoolReward.bytes";
        private static CActvWishingPoolReward sInstance = null;
        public IReadOnlyDictionary<int, CActvWishingPoolRewardCfg> Configs { get; }
        /// <summary>
        /// Stored exactly as the file encodes it. Nothing here derives it from the rows' Group
        /// values or checks the two against each other.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Group2IDs { get; }
        public int CfgCount { get; }

        public CActvWishingPoolReward(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvWishingPoolRewardCfg> configs = new Dictionary<int, CActvWishingPoolRewardCfg>();
            Dictionary<int, CListInt32InnerMessage> group2Ids = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        // Capacity hint: a positive count before any entry presizes the
                        // dictionary, e.g. 40 reserves 40 slots. A count arriving after the first
                        // entry leaves the dictionary untouched.
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CActvWishingPoolRewardCfg>(CfgCount);
                        }

                        break;
                    // Tag 18 (field 2) is a map entry message with the key in its field 1 and the
                    // row in its field 2.
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // A missing key gives 0, and a missing row gives a null value.
                            int tempKey = 0;
                            CActvWishingPoolRewardCfg tempVal = null;
                            uint kvTag;
                            while ((kvTag = reader.ReadTag()) != 0)
                            {
                                switch (kvTag)
                                {
                                    case 8:
                                        tempKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The ReadMessageStart/ReadMessageEnd pair bounds the
                                            // nested row, so its ReadTag loop ends with the row
                                            // instead of consuming the rest of the entry.
                                            tempVal = new CActvWishingPoolRewardCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Add throws on a repeated key, so a duplicated row key fails the
                            // load.
                            configs.Add(tempKey, tempVal);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    // Tag 26 (field 3) carries Group2IDs entries in the same key/value layout.
                    // When ReadMessageStart returns false, the entry is skipped.
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int tempKey = 0;
                            CListInt32InnerMessage tempVal = null;
                            uint kvTag;
                            while ((kvTag = reader.ReadTag()) != 0)
                            {
                                switch (kvTag)
                                {
                                    case 8:
                                        tempKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            tempVal = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Duplicate keys throw here as well.
                            group2Ids.Add(tempKey, tempVal);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            Configs = configs;
            Group2IDs = group2Ids;
        }

        /// <summary>
        /// Creates the shared table through the inherited CreateInstance on first access, then
        /// returns the same object until Reload.
        /// </summary>
        public static CActvWishingPoolReward Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null when typeID is not a key of Configs.
        /// </summary>
        public static CActvWishingPoolRewardCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var item) ? item : null;
        }

        /// <summary>
        /// Counts parsed rows, not CfgCount; calling it loads the table if needed.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Replaces the shared instance with a freshly created one; earlier references keep the old
        /// data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
