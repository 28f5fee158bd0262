/*
 * Decodes the wishing pool stage reward table from a protobuf byte asset. Rows decoded by
 * CActvWishingPoolStageRewardCfg go into Configs under each entry's key, and GroupIDs receives
 * int-to-list entries decoded by CListInt32InnerMessage. The table constructor reads both kinds of
 * entry from the same top-level loop. Static accessors build the shared instance on first use and
 * answer lookups from it until Reload.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// One stage reward row made of four ints, each left at 0 when absent from the row's bytes.
    /// </summary>
    public sealed class CActvWishingPoolStageRewardCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int Group { get; }
        public int RewardID { get; }
        public int NeedTime { get; }

        public CActvWishingPoolStageRewardCfg(CodedInputStream reader)
        {
            ID = 0;
            Group = 0;
            RewardID = 0;
            NeedTime = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                // Tags 8, 16, 24 and 32 are fields 1 to 4 as varints, e.g. 24 = 3 << 3 | 0 is
                // RewardID. Any other tag falls to the default and is skipped.
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        Group = reader.ReadInt32();
                        break;
                    case 24:
                        RewardID = reader.ReadInt32();
                        break;
                    case 32:
                        NeedTime = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }

    public sealed class CActvWishingPoolStageReward : ConfigBase<CActvWishingPoolStageReward, CActvWishingPoolStageRewardCfg, int>, IConfig<CActvWishingPoolStageRewardCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvWishingPoolStageReward.bytes";
        public const string FileName = "ActvWishingPoolStageReward.bytes";
        private static CActvWishingPoolStageReward sInstance = null;
        public IReadOnlyDictionary<int, CActvWishingPoolStageRewardCfg> Configs { get; }
        /// <summary>
        /// Kept as encoded; nothing here relates its keys or lists to the rows' Group values.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupIDs { get; }
        /// <summary>
        /// Count written in the file. It is used only to presize Configs and can differ from
        /// Configs.Count.
        /// </summary>
        public int CfgCount { get; }

        public CActvWishingPoolStageReward(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvWishingPoolStageRewardCfg> configs = new Dictionary<int, CActvWishingPoolStageRewardCfg>();
            Dictionary<int, CListInt32InnerMessage> groupIDs = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        // If a positive count comes before any entry, Configs is recreated with
                        // that capacity. Otherwise the current dictionary stays, so no parsed row
                        // is dropped.
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CActvWishingPoolStageRewardCfg>(CfgCount);
                        }

                        break;
                    // Tag 18 (field 2) holds one key/row entry. A false ReadMessageStart skips it,
                    // and absent parts default to key 0 and a null row.
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int tempKey = 0;
                            CActvWishingPoolStageRewardCfg tempVal = null;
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
                                            // The nested row's ReadTag loop relies on the
                                            // surrounding ReadMessageStart/ReadMessageEnd pair to
                                            // stop at the end of the row.
                                            tempVal = new CActvWishingPoolStageRewardCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A repeated key makes Add throw and aborts the load.
                            configs.Add(tempKey, tempVal);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    // Tag 26 (field 3) fills GroupIDs using the same entry layout, with values
                    // decoded by CListInt32InnerMessage.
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

                            // As with Configs, a duplicate key throws here.
                            groupIDs.Add(tempKey, tempVal);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            Configs = configs;
            GroupIDs = groupIDs;
        }

        /// <summary>
        /// Loads the table through the inherited CreateInstance the first time it is read, then
        /// reuses the cached object.
        /// </summary>
        public static CActvWishingPoolStageReward Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Null signals an unknown typeID or a stored null row.
        /// </summary>
        public static CActvWishingPoolStageRewardCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var item) ? item : null;
        }

        /// <summary>
        /// Counts parsed rows; reading it loads the table if needed.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Installs a newly created instance; objects obtained before the call still hold the
        /// previous data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
