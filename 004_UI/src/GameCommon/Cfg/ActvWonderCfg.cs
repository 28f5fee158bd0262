/*
 * Decodes the wonder activity table from a protobuf byte asset. CActvWonderCfg decodes each row,
 * gathering its two packed int lists in pooled List<int> buffers and copying them into arrays. The
 * table constructor reads a declared count and the key/row entries into one read-only dictionary.
 * Static accessors load the table on first use and answer lookups from the shared instance until
 * Reload replaces it.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CActvWonderCfg : ICfgProtoBase
    {
        public int ID { get; }
        /// <summary>
        /// Never null after construction: an absent field gives an empty array.
        /// </summary>
        public IReadOnlyList<int> TaskGroup { get; }
        public IReadOnlyList<int> TaskGroupNum { get; }
        public int Reward { get; }
        public int MatchUnitType { get; }

        public CActvWonderCfg(CodedInputStream reader)
        {
            ID = 0;
            List<int> lTTaskGroup;
            // The pooled buffers exist only while parsing; the using blocks dispose them when the
            // constructor leaves, after their contents have been copied out.
            using (ListPool<int>.Get(out lTTaskGroup))
            {
                List<int> lTTaskGroupNum2;
                using (ListPool<int>.Get(out lTTaskGroupNum2))
                {
                    Reward = 0;
                    MatchUnitType = 0;
                    uint tag;
                    while ((tag = reader.ReadTag()) != 0)
                    {
                        switch (tag)
                        {
                            case 8:
                                ID = reader.ReadInt32();
                                break;
                            case 18:
                                // Tag 18 is field 2 as a packed repeated int32: the values sit
                                // back to back in one length-delimited block, and ints are read
                                // until the reader reaches that block's limit. A block holding 3
                                // then 5 adds both in order, and a second occurrence of the field
                                // appends to the same list.
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int item = reader.ReadInt32();
                                        lTTaskGroup.Add(item);
                                    }

                                    reader.ReadMessageEnd(false);
                                }

                                break;
                            // Tag 26 (field 3) is packed the same way and read independently of
                            // TaskGroup, so the two lists can differ in length.
                            case 26:
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int item = reader.ReadInt32();
                                        lTTaskGroupNum2.Add(item);
                                    }

                                    reader.ReadMessageEnd(false);
                                }

                                break;
                            // Tags 32 and 40 are fields 4 and 5 as plain varints.
                            case 32:
                                Reward = reader.ReadInt32();
                                break;
                            case 40:
                                MatchUnitType = reader.ReadInt32();
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                        }
                    }

                    // ToArray copies into new arrays, so the row keeps no reference to the pooled
                    // lists that are disposed right after.
                    TaskGroup = lTTaskGroup.ToArray();
                    TaskGroupNum = lTTaskGroupNum2.ToArray();
                }
            }
        }
    }

    public sealed class CActvWonder : ConfigBase<CActvWonder, CActvWonderCfg, int>, IConfig<CActvWonderCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvWonder.bytes";
        public const string FileName = "ActvWonder.bytes";
        private static CActvWonder sInstance = null;
        public IReadOnlyDictionary<int, CActvWonderCfg> Configs { get; }
        public int CfgCount { get; }

        public CActvWonder(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvWonderCfg> configs = new Dictionary<int, CActvWonderCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // A positive count presizes Configs only while it is still empty; later it
                        // is ignored so rows already read are kept.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CActvWonderCfg>(CfgCount);
                        }

                        break;
                    case 18:
                        // Tag 18 (field 2) is a key/row entry. It is skipped when ReadMessageStart
                        // returns false, and a missing key or row is stored as 0 or null.
                        if (reader.ReadMessageStart())
                        {
                            int tempKey = 0;
                            CActvWonderCfg tempVal = null;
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
                                            // nested row, so its ReadTag loop ends at the row's
                                            // last byte.
                                            tempVal = new CActvWonderCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Add throws on a duplicate key, failing the whole load.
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
        /// First access creates and caches the table through the inherited CreateInstance.
        /// </summary>
        public static CActvWonder Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for keys not present in Configs.
        /// </summary>
        public static CActvWonderCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var item) ? item : null;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Replaces the cached instance; previously fetched rows are not refreshed.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
