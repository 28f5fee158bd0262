/*
 * Decodes the wishing pool table from a protobuf byte asset. The table constructor reads a
 * declared count and repeated key/row entries, passes each nested row to CActvWishingPoolCfg, and
 * keeps the rows in one read-only dictionary. Static accessors load the table once on first use
 * and look rows up by key. Reload replaces the shared instance.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CActvWishingPoolCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int RewardGroup { get; }
        public int RewardGroup2 { get; }
        /// <summary>
        /// Read as a 64-bit varint from tag 40 (field 5), unlike the 32-bit ints around it.
        /// </summary>
        public long Time { get; }
        public int PackID { get; }
        public int Numble { get; }
        /// <summary>
        /// Stays an empty string when the row has no field 8.
        /// </summary>
        [ClientOnly] public string DKPoolImg { get; } = "";

        public CActvWishingPoolCfg(CodedInputStream reader)
        {
            ID = 0;
            RewardGroup = 0;
            RewardGroup2 = 0;
            Time = 0L;
            PackID = 0;
            Numble = 0;
            DKPoolImg = "";
            uint tag;
            // Field 2 (tag 16) has no case here, so if present it falls to the default and is
            // skipped. Tags 24 to 56 are fields 3 to 7 as varints.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 24:
                        RewardGroup = reader.ReadInt32();
                        break;
                    case 32:
                        RewardGroup2 = reader.ReadInt32();
                        break;
                    case 40:
                        Time = reader.ReadInt64();
                        break;
                    case 48:
                        PackID = reader.ReadInt32();
                        break;
                    case 56:
                        Numble = reader.ReadInt32();
                        break;
                    case 66:
                        // Tag 66 is field 8, length-delimited (8 << 3 | 2). Interning makes rows
                        // with the same text share one string instance.
                        DKPoolImg = string.Intern(reader.ReadString());
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }

    public sealed class CActvWishingPool : ConfigBase<CActvWishingPool, CActvWishingPoolCfg, int>, IConfig<CActvWishingPoolCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvWishingPool.bytes";
        public const string FileName = "ActvWishingPool.bytes";
        private static CActvWishingPool sInstance = null;
        public IReadOnlyDictionary<int, CActvWishingPoolCfg> Configs { get; }
        public int CfgCount { get; }

        public CActvWishingPool(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvWishingPoolCfg> configs = new Dictionary<int, CActvWishingPoolCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // A positive count seen before any entry presizes the dictionary. After an
                        // entry has been added, the count is ignored so that rows already read are
                        // kept.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CActvWishingPoolCfg>(CfgCount);
                        }

                        break;
                    case 18:
                        // Each entry is a nested message with the key in field 1 and the row in
                        // field 2. A false ReadMessageStart skips it, and a missing key or row is
                        // stored as 0 or null.
                        if (reader.ReadMessageStart())
                        {
                            int tempKey = 0;
                            CActvWishingPoolCfg tempVal = null;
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
                                            // The row's ReadTag loop stops at the end of this
                                            // nested message, which the surrounding
                                            // ReadMessageStart/ReadMessageEnd pair bounds.
                                            tempVal = new CActvWishingPoolCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Add throws on a duplicate key, which aborts the load.
                            configs.Add(tempKey, tempVal);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            Configs = configs;
        }

        /// <summary>
        /// Loads once on first access via the inherited CreateInstance and caches the result in
        /// sInstance.
        /// </summary>
        public static CActvWishingPool Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for a key that is not in the table.
        /// </summary>
        public static CActvWishingPoolCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var item) ? item : null;
        }

        /// <summary>
        /// Counts parsed rows; the declared CfgCount may differ.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Swaps in a newly created instance; references taken from the old one are not updated.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
