/*
 * Parses the DiamondRebateMain table from a protobuf-encoded asset and serves its rows by key
 * through a lazily loaded static instance. Each row holds an ID, two 64-bit values, a limit and a
 * list of jump IDs. CDiamondRebateMain's constructor reads the row-count hint and the map entries,
 * and builds each row with CDiamondRebateMainCfg's constructor on the shared reader. The row
 * constructor gathers the packed GotoId list in a pooled list and copies it out before returning.
 * Reload rebuilds the cached instance from AssetPath.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameCommon;
using GameCommon.Pool;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CDiamondRebateMain : ConfigBase<CDiamondRebateMain, CDiamondRebateMainCfg, int>, IConfig<CDiamondRebateMainCfg, int>
    { 
        public const string AssetPath = "Assets/Res/Config/ProtoGen/DiamondRebateMain.bytes";
        public const string FileName = "DiamondRebateMain.bytes";
        private static CDiamondRebateMain sInstance;
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CDiamondRebateMainCfg> Configs { get; }
        /// <summary>
        /// Field 1 (tag 8) is the row count and field 2 (tag 18) is one map entry. Unknown fields
        /// are skipped, so data carrying extra fields still loads.
        /// </summary>
        public CDiamondRebateMain(CodedInputStream reader)
        {
            CfgCount = default(int);
            Dictionary<int, CDiamondRebateMainCfg> tempConfigs = new Dictionary<int, CDiamondRebateMainCfg>();         
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Capacity is applied only before the first entry. With CfgCount 10 and
                        // nothing added yet, a dictionary of capacity 10 replaces the empty one. A
                        // count read later is still kept in CfgCount but does not reset the filled
                        // dictionary.
                        if (CfgCount > 0 && tempConfigs.Count == 0)
                        {
                            tempConfigs = new Dictionary<int, CDiamondRebateMainCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int key = default(int);
                            CDiamondRebateMainCfg value = default(CDiamondRebateMainCfg);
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
                                            value = new CDiamondRebateMainCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A missing key defaults to 0 and a missing value to null. A repeated
                            // key makes Add throw, which stops the load.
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
        /// The first use of Instance, I, Count or ContainsKey loads the asset. Later calls reuse
        /// sInstance until Reload runs.
        /// </summary>
        public static CDiamondRebateMain Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// 静态
        /// </summary>
        public static CDiamondRebateMainCfg I(int typeID)
        {
            // Unknown IDs give null rather than an exception.
            if (!Instance.Configs.TryGetValue(typeID, out CDiamondRebateMainCfg cfg))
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
            sInstance = CreateInstance(AssetPath);
        }
    }

    ///DiamondRebateMain表源定义:
    ///钻石返利表
    public sealed class CDiamondRebateMainCfg : ICfgProtoBase
    {
        ///主键
        public int ID { get; }
        ///消耗区间
        public long DurationCost { get; }
        ///返利时间
        public long RebateTime { get; }
        ///限用
        public int LimitNum { get; }
        ///跳转
        public IReadOnlyList<int> GotoId { get; }
        /// <summary>
        /// Tags 8, 16, 24 and 32 are fields 1 to 4 as varints, with DurationCost and RebateTime
        /// read as 64-bit. Tag 42 is field 5, a length-delimited packed list.
        /// </summary>
        public CDiamondRebateMainCfg(CodedInputStream reader)
        {
            ID = default(int);
            DurationCost = default(long);
            RebateTime = default(long);
            LimitNum = default(int);
            // The pooled list lives only for this constructor. The using declaration disposes its
            // handle when the constructor ends, after the contents have been copied out.
            using var luagotoIdPool_ = ListPool<int>.Get(out List<int> gotoIdPool_);
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        DurationCost = reader.ReadInt64();
                        break;
                    case 24:
                        RebateTime = reader.ReadInt64();
                        break;
                    case 32:
                        LimitNum = reader.ReadInt32();
                        break;
                    case 42:
                        if (reader.ReadMessageStart())
                        {
                            // Values are read one after another until the reader reaches the end
                            // of the packed block. If field 5 appears more than once, the values
                            // append in order, so blocks [3, 4] then [9] give GotoId [3, 4, 9].
                            // Only the packed form is read: an unpacked element with tag 40 falls
                            // to the default case and is skipped.
                            while (!reader.ReachedLimit)
                            {
                                int value_ = default(int);                           
                                value_ = reader.ReadInt32();
                                gotoIdPool_.Add(value_);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // ToArray copies the pooled list, so GotoId stays valid after the list goes back. With
            // no field 5 present it is an empty array, not null.
            GotoId = gotoIdPool_.ToArray();
        }
    }
}
