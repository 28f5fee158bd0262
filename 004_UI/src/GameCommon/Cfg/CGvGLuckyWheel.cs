/*
 * Loads the GvG lucky wheel table from a protobuf asset. It reads a count, a map of wheel rows
 * keyed by ID and parsed by CGvGLuckyWheelCfg, and a packed list of ticket item IDs. Access goes
 * through a static instance created on the first use of Instance, I, Count or ContainsKey, and
 * Reload replaces it by reading the asset again. Parsing is one tag loop that stops when ReadTag
 * returns 0 and skips unknown fields.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CGvGLuckyWheel : ConfigBase<CGvGLuckyWheel, CGvGLuckyWheelCfg, int>, IConfig<CGvGLuckyWheelCfg, int>
    {
        /// <summary>
        /// Assets/Res/Config/ProtoGen/GvGLuckyWheel.bytes
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/GvGLuckyWheel.bytes";

        /// <summary>
        /// GvGLuckyWheel.bytes
        /// </summary>
        public const string FileName = "GvGLuckyWheel.bytes";

        /// <summary>
        /// GvGLuckyWheelCfg Array Count
        /// </summary>
        public int CfgCount				{get;}

        public IReadOnlyDictionary<int, CGvGLuckyWheelCfg> Configs				{get;}

        /// <summary>
        /// Kept in the order the IDs appear in the data, with duplicates left in. It is empty when
        /// field 3 is absent.
        /// </summary>
        public IReadOnlyList<int> AllTicketItemIDs				{get;}

        private static CGvGLuckyWheel sInstance;
        /// <summary>
        /// Loads on first access and returns the cached object afterwards, until Reload assigns a
        /// new one.
        /// </summary>
        public static CGvGLuckyWheel Instance => sInstance ??= CreateInstance(AssetPath);

        /// <summary>
        /// 注意，该方法线上禁止使用，因为找不到只会返回null
        /// </summary>
        public static CGvGLuckyWheelCfg I(int typeID)
        {
            // Gives null for an unknown ID rather than throwing.
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        public static void Reload()
        {
            // References taken from the previous Instance keep the old data after this swap.
            sInstance = CreateInstance(AssetPath);
        }
        
        public CGvGLuckyWheel(CodedInputStream reader)
        {
            CfgCount = 0;
            var Configs_dict = new Dictionary<int, CGvGLuckyWheelCfg>();
            // Borrowed from ListPool for the constructor only. Its handle is disposed on return,
            // after the ToArray copy at the end.
            using var _1 = GameCommon.Pool.ListPool<int>.Get(out var AllTicketItemIDs_list);

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (8):
                    {
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes the dictionary only if no entry has been added yet, so a count
                        // that arrives after entries never discards them.
                        if (CfgCount > 0 && Configs_dict.Count == 0)
                        {
                            Configs_dict = new Dictionary<int, CGvGLuckyWheelCfg>(CfgCount);
                        }
                        break;
                    }
                    case (18):
                    {
                        // Each tag 18 is one map entry: tag 8 is the key and tag 18 is the nested
                        // wheel row.
                        if (reader.ReadMessageStart())
                        {
                            int dict_key = 0;
                            CGvGLuckyWheelCfg dict_value = null;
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
                                            dict_value = new CGvGLuckyWheelCfg(reader);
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
                            // null. A repeated key throws and aborts the load.
                            Configs_dict.Add(dict_key, dict_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    case 26:
                    {
                        // Tag 26 is field 3 as a packed block (3 << 3 | 2 = 26). Values are read
                        // until ReachedLimit reports the block is used up.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                var repeated = reader.ReadInt32();
                                AllTicketItemIDs_list.Add(repeated);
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
            // Copies the pooled list into a new array so the property does not refer to the list
            // handed back to the pool.
            AllTicketItemIDs = AllTicketItemIDs_list.ToArray();
        }
    }
}
