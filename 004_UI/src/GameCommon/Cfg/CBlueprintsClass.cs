/*
 * Loads the blueprint class table from a protobuf stream into a lazily created static instance
 * holding one dictionary of CBlueprintsClassCfg rows keyed by an int. The constructor reads a
 * count hint and the row entries, passing each nested row message to the CBlueprintsClassCfg
 * constructor. I, Count and ContainsKey all go through Instance, so the first of them triggers the
 * load, and Reload builds a new instance.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GameCommon;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CBlueprintsClass : ConfigBase<CBlueprintsClass, CBlueprintsClassCfg, int>, IConfig<CBlueprintsClassCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/BlueprintsClass.bytes";
        public const string FileName = "BlueprintsClass.bytes";
        /// <summary>
        /// Sizing hint from field 1; it may differ from Configs.Count.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<System.Int32, CBlueprintsClassCfg> Configs { get; }

        /// <summary>
        /// Only tags 8 (field 1, varint count) and 18 (field 2, nested row entry) are handled, and
        /// the rest are skipped. The loop ends when ReadTag returns 0.
        /// </summary>
        public CBlueprintsClass(CodedInputStream reader)
        {
            CfgCount = 0;
            var tmp0 = new Dictionary<System.Int32, CBlueprintsClassCfg>();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // 预分配Dictionary容量
                        if (CfgCount > 0 && tmp0.Count == 0)
                        {
                            // Replaced only while empty, so rows already read are never dropped.
                            // For example, CfgCount 40 read first gives room for 40 rows.
                            tmp0 = new Dictionary<System.Int32, CBlueprintsClassCfg>(CfgCount);
                        }

                        break;
                    }
                    case 18:
                    {
                        // 使用成员名称作为键(ID)
                        if (reader.ReadMessageStart())
                        {
                            System.Int32 key = 0;
                            CBlueprintsClassCfg value = default;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CBlueprintsClassCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                       
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A missing key stores the row under 0 and a missing row stores null.
                            // A repeated key makes Add throw and fails the load.
                            tmp0.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            this.Configs = tmp0;
        }

        private static CBlueprintsClass sInstance;

        /// <summary>
        /// Built from AssetPath on first access, then reused.
        /// </summary>
        public static CBlueprintsClass Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null when typeID has no row.
        /// </summary>
        public static CBlueprintsClassCfg I(System.Int32 typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
                return null;
            return cfg;
        }

        public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(System.Int32 typeID) { return Instance.Configs.ContainsKey(typeID); }

        /// <summary>
        /// References to the old Instance keep the old rows.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
