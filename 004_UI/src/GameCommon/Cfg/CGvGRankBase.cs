/*
 * Loads the GvG rank stage table from a protobuf asset. It reads a count, a map of rows keyed by
 * ID and parsed by CGvGRankBaseCfg, and a packed list of IDs kept in data order. A static instance
 * is created on the first use of Instance, I, Count or ContainsKey, and Reload swaps in a freshly
 * read one. Unknown tags are skipped, and the loop ends when ReadTag returns 0.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CGvGRankBase : ConfigBase<CGvGRankBase, CGvGRankBaseCfg, int>, IConfig<CGvGRankBaseCfg, int>
    {
        /// <summary>
        /// Assets/Res/Config/ProtoGen/GvGRankBase.bytes
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/GvGRankBase.bytes";

        /// <summary>
        /// GvGRankBase.bytes
        /// </summary>
        public const string FileName = "GvGRankBase.bytes";

        /// <summary>
        /// GvGRankBaseCfg Array Count
        /// </summary>
        public int CfgCount				{get;}

        public IReadOnlyDictionary<int, CGvGRankBaseCfg> Configs				{get;}

        /// <summary>
        /// Read from packed field 3 and kept exactly in data order. The constructor neither sorts
        /// it nor checks its IDs against the keys of Configs.
        /// </summary>
        public IReadOnlyList<int> SortedIDs				{get;}

        private static CGvGRankBase sInstance;
        /// <summary>
        /// Loads on first access and returns the cached object until Reload replaces it.
        /// </summary>
        public static CGvGRankBase Instance => sInstance ??= CreateInstance(AssetPath);

        /// <summary>
        /// 注意，该方法线上禁止使用，因为找不到只会返回null
        /// </summary>
        public static CGvGRankBaseCfg I(int typeID)
        {
            // Returns null for an ID that is not in the table.
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        /// <summary>
        /// Counts the parsed entries, which can differ from CfgCount.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        public static void Reload()
        {
            // Earlier references to Instance or its collections keep the old data.
            sInstance = CreateInstance(AssetPath);
        }
        
        public CGvGRankBase(CodedInputStream reader)
        {
            CfgCount = 0;
            var Configs_dict = new Dictionary<int, CGvGRankBaseCfg>();
            // Borrowed from ListPool for this constructor only, which is why the values are copied
            // to an array at the end.
            using var _1 = GameCommon.Pool.ListPool<int>.Get(out var SortedIDs_list);

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (8):
                    {
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes only while no row has been added, so a late count never drops
                        // entries.
                        if (CfgCount > 0 && Configs_dict.Count == 0)
                        {
                            Configs_dict = new Dictionary<int, CGvGRankBaseCfg>(CfgCount);
                        }
                        break;
                    }
                    case (18):
                    {
                        // Each tag 18 is one map entry with the key in tag 8 and the row message
                        // in tag 18.
                        if (reader.ReadMessageStart())
                        {
                            int dict_key = 0;
                            CGvGRankBaseCfg dict_value = null;
                            uint dict_tag;
                            while ((dict_tag = reader.ReadTag()) != 0)
                            {
                                switch (dict_tag)
                                {
                                    case (8):
                                    {
                                        dict_key = reader.ReadInt32();
                                        break;
                                    }
                                    case (18):
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            dict_value = new CGvGRankBaseCfg(reader);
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
                            // A missing key stores the row under 0 and a missing value stores
                            // null. A duplicate key throws and aborts the load.
                            Configs_dict.Add(dict_key, dict_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Tag 26 is field 3 in packed form (3 << 3 | 2). Varints are read
                            // until ReachedLimit marks the end of the block.
                            while (!reader.ReachedLimit)
                            {
                                var repeated = reader.ReadInt32();
                                SortedIDs_list.Add(repeated);
                            }

                            reader.ReadMessageEnd();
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
            Configs = Configs_dict;
            // Copies the pooled list before its handle is disposed. The result is an empty array
            // when field 3 is absent.
            SortedIDs = SortedIDs_list.ToArray();
        }
    }
}
