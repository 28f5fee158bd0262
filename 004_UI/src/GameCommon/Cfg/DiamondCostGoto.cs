/*
 * Loads the DiamondCostGoto table from a protobuf-encoded asset into a read-only map from an
 * integer key to CDiamondCostGotoCfg rows, and serves lookups through one lazily created shared
 * instance. The CDiamondCostGoto constructor walks the top-level fields and hands each map entry's
 * value bytes to the CDiamondCostGotoCfg constructor, which reads one row's fields from the same
 * reader. Instance, I, Count and ContainsKey all go through sInstance, so whichever runs first
 * triggers the load. Reload swaps in a freshly created table.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using UnityEngine;
using GameCommon;
using GameCommon.Pool;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CDiamondCostGoto : ConfigBase<CDiamondCostGoto, CDiamondCostGotoCfg, int>, IConfig<CDiamondCostGotoCfg, int>
    { 
        public const string AssetPath = "Assets/Res/Config/ProtoGen/DiamondCostGoto.bytes";
        public const string FileName = "DiamondCostGoto.bytes";
        private static CDiamondCostGoto sInstance;
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CDiamondCostGotoCfg> Configs { get; }
        /// <summary>
        /// Reads until ReadTag returns 0. Each tag follows the protobuf rule of field number
        /// shifted left three bits plus wire type, so 8 is field 1 as a varint and 18 is field 2 as
        /// a length-delimited value.
        /// </summary>
        public CDiamondCostGoto(CodedInputStream reader)
        {
            CfgCount = default(int);
            Dictionary<int, CDiamondCostGotoCfg> tempConfigs = new Dictionary<int, CDiamondCostGotoCfg>();         
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Presizes only when the count is positive and no entry has been added
                        // yet. A count of 40 read first replaces the empty dictionary with one of
                        // capacity 40. A count read after entries leaves the filled dictionary in
                        // place, so nothing is lost.
                        if (CfgCount > 0 && tempConfigs.Count == 0)
                        {
                            tempConfigs = new Dictionary<int, CDiamondCostGotoCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        // Field 2 is one map entry: an embedded message with the key in field 1
                        // and the row in field 2. The inner loop stops when ReadTag yields 0 at
                        // the end of that entry.
                        if (reader.ReadMessageStart())
                        {
                            int key = default(int);
                            CDiamondCostGotoCfg value = default(CDiamondCostGotoCfg);
                            uint maptag;
                            while ((maptag = reader.ReadTag()) != 0)
                            {
                                switch (maptag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CDiamondCostGotoCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // An entry without a key is stored under 0, and one without a value is
                            // stored as null. A key seen twice makes Dictionary.Add throw, which
                            // aborts the whole load.
                            tempConfigs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = tempConfigs;
        }
        /// <summary>
        /// Created on first access by handing AssetPath to CreateInstance, then cached.
        /// </summary>
        public static CDiamondCostGoto Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// 静态
        /// </summary>
        public static CDiamondCostGotoCfg I(int typeID)
        {
            // Returns null for an unknown ID instead of throwing, so callers have to check the
            // result.
            if (!Instance.Configs.TryGetValue(typeID, out CDiamondCostGotoCfg cfg))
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
            // Replaces the cached table unconditionally. Callers that kept the old Instance, or
            // rows taken from it, still see the previous data.
            sInstance = CreateInstance(AssetPath);
        }
    }

    ///DiamondCostGoto表源定义:
    ///钻石成本Goto
    public sealed class CDiamondCostGotoCfg : ICfgProtoBase
    {
        ///主键
        public int ID { get; }
        [ClientOnly]
        ///跳转图标
        public string GotoIcon { get; } = "";
        /// <summary>
        /// Backing cache for GotoDesc. The key is built from ID, so ID 12 gives
        /// TXT_DiamondCostGoto_GotoDesc_12. That key is passed through
        /// CfgHelper.CheckAndConvertCfgTxtToEmpty, and the result is kept for later reads.
        /// </summary>
        private string mGotoDesc;
        ///跳转描述
        public string GotoDesc => mGotoDesc ?? (mGotoDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_DiamondCostGoto_GotoDesc_{this.ID}")));
        ///道具获取goto表
        public int ItemObtainID { get; }
        /// <summary>
        /// Fields absent from the row keep the defaults set here, so GotoIcon comes out empty
        /// rather than null. Tag 32 is field 4, and every other field, field 3 included, is
        /// skipped.
        /// </summary>
        public CDiamondCostGotoCfg(CodedInputStream reader)
        {
            ID = default(int);
            GotoIcon = "";
            ItemObtainID = default(int);
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 18:
                        // Interning lets rows naming the same icon share one string object.
                        GotoIcon = string.Intern(reader.ReadString());
                        break;
                    case 32:
                        ItemObtainID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
