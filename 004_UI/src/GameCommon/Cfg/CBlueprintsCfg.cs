/*
 * Loads the blueprint table from a protobuf stream and serves it through a lazily built static
 * instance. The CBlueprints constructor reads a row-count hint, rows keyed by an int, and two
 * int-to-list lookups, handing each row's nested message to the CBlueprintsCfg constructor. That
 * constructor fills scalars, interned strings, packed int lists, int-to-int maps, a repeated
 * CComponentCost list and an int-to-CCraftingUpData map. Its lists are gathered in pooled scratch
 * lists, and ToArray turns them into the exposed properties before the pooled handles are
 * disposed. I, Count and ContainsKey go through Instance, which loads on first use, and Reload
 * rebuilds it.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GameCommon;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CBlueprints : ConfigBase<CBlueprints, CBlueprintsCfg, int>, IConfig<CBlueprintsCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/Blueprints.bytes";
        public const string FileName = "Blueprints.bytes";
        /// <summary>
        /// Row-count hint from field 1, used only to presize Configs. Configs.Count is the number
        /// of rows actually parsed.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<System.Int32, CBlueprintsCfg> Configs { get; }

        /// <summary>
        /// 类型与物品链接的关系 Key：蓝图类型 Value：物品链接
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> TypedItemLinkLookup { get; }

        /// <summary>
        /// 建筑物ID与该建筑物及其升级可用蓝图的ID集合的关系 key 建筑物ID Value：蓝图ID集合
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Building2BlueprintsLookup { get; }

        /// <summary>
        /// Top-level tags: 8 is the count (field 1, varint) and 18 is a row entry (field 2). 26 is
        /// a TypedItemLinkLookup entry (field 3) and 34 is a Building2BlueprintsLookup entry (field
        /// 4). The last three are length-delimited nested messages, and any other tag is skipped.
        /// The loop ends when ReadTag returns 0.
        /// </summary>
        public CBlueprints(CodedInputStream reader)
        {
            CfgCount = 0;
            var tmp0 = new Dictionary<System.Int32, CBlueprintsCfg>();
            var tmpTypedItemLinkLookup = new Dictionary<int, CListInt32InnerMessage>();
            var tmpBuilding2BlueprintsLookup = new Dictionary<int, CListInt32InnerMessage>();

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
                            // Replaced only while empty, so a count read after some rows never
                            // discards them. For example, CfgCount 300 read first presizes for 300
                            // rows, while 0 or below keeps the default dictionary.
                            tmp0 = new Dictionary<System.Int32, CBlueprintsCfg>(CfgCount);
                        }

                        break;
                    }
                    case 18:
                    {
                        // 使用成员名称作为键(VALUE)
                        if (reader.ReadMessageStart())
                        {
                            // A missing key tag stores the row under 0, and a missing row message
                            // stores null.
                            System.Int32 key = 0;
                            CBlueprintsCfg value = default;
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
                                            value = new CBlueprintsCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                       
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws ArgumentException on a repeated key. The same holds for
                            // both lookup dictionaries below.
                            tmp0.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Each lookup entry holds an int key under tag 8 and a
                            // CListInt32InnerMessage under tag 18. Without the list message the
                            // key maps to null, so readers of TypedItemLinkLookup should allow for
                            // null values.
                            int key = 0;
                            CListInt32InnerMessage value = null;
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
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmpTypedItemLinkLookup.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 34:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Same entry layout as field 3, but the result is stored in
                            // Building2BlueprintsLookup, where a missing list also maps to null.
                            int key = 0;
                            CListInt32InnerMessage value = null;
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
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmpBuilding2BlueprintsLookup.Add(key, value);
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
            this.TypedItemLinkLookup = tmpTypedItemLinkLookup;
            this.Building2BlueprintsLookup = tmpBuilding2BlueprintsLookup;
        }

        /// <summary>
        /// Cached table; it stays null until Instance is first read or Reload runs.
        /// </summary>
        private static CBlueprints sInstance;

        /// <summary>
        /// Loaded on the first call to Instance, I, Count or ContainsKey, then reused.
        /// </summary>
        public static CBlueprints Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null when typeID has no row.
        /// </summary>
        public static CBlueprintsCfg I(System.Int32 typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
                return null;
            return cfg;
        }

        public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(System.Int32 typeID) { return Instance.Configs.ContainsKey(typeID); }

        /// <summary>
        /// Callers holding the previous Instance, its rows or its lookups keep the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One blueprint row. Scalars default to 0 or false, strings to empty, and lists and maps to
    /// empty collections. Each one is overwritten or filled only when its tag is present in the
    /// row's message.
    /// </summary>
    public sealed class CBlueprintsCfg : ICfgProtoBase
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 是否需要消耗数量 是否需要消耗数量，否就是只消耗1次
        /// </summary>
        public bool IsCount { get; }
        /// <summary>
        /// 物品类型
        /// </summary>
        public int Type { get; }
        /// <summary>
        /// 物品ID
        /// </summary>
        public int ItemLink { get; }
        /// <summary>
        /// 赠送战功
        /// </summary>
        public int GiftPower { get; }
        /// <summary>
        /// 赠送武魂①经验②②
        /// </summary>
        public IReadOnlyList<System.Int32> GiftExp { get; }
        /// <summary>
        /// 战力
        /// </summary>
        public int Power { get; }
        /// <summary>
        /// DK背景
        /// </summary>
        [ClientOnly]
        public string DKBackground { get; }
        /// <summary>
        /// DK底图
        /// </summary>
        [ClientOnly]
        public string DKCircleBg { get; }
        /// <summary>
        /// 单位制作时间
        /// </summary>
        public long CraftingTime { get; }
        /// <summary>
        /// 积分折扣
        /// </summary>
        public int DiscountScore { get; }
        /// <summary>
        /// 升级1类型
        /// </summary>
        public int AscensionUpgrade1Type { get; }
        /// <summary>
        /// 升级1数据
        /// </summary>
        public IReadOnlyList<System.Int32> AscensionUpgrade1 { get; }
        /// <summary>
        /// 解锁所需碎片
        /// </summary>
        public int ShardsNeeded1 { get; }
        /// <summary>
        /// 升级2类型
        /// </summary>
        public int AscensionUpgrade2Type { get; }
        /// <summary>
        /// 升级2数据
        /// </summary>
        public IReadOnlyList<System.Int32> AscensionUpgrade2 { get; }
        /// <summary>
        /// 解锁所需碎片
        /// </summary>
        public int ShardsNeeded2 { get; }
        /// <summary>
        /// 升级3类型
        /// </summary>
        public int AscensionUpgrade3Type { get; }
        /// <summary>
        /// 升级3数据
        /// </summary>
        public IReadOnlyList<System.Int32> AscensionUpgrade3 { get; }
        /// <summary>
        /// 解锁所需碎片
        /// </summary>
        public int ShardsNeeded3 { get; }
        /// <summary>
        /// 解锁图
        /// </summary>
        [ClientOnly]
        public string BgUnlock { get; }
        /// <summary>
        /// 详情底图
        /// </summary>
        [ClientOnly]
        public string BgMaster { get; }
        /// <summary>
        /// 附加词条信息,Key:ID,Value:值
        /// </summary>
        public IReadOnlyDictionary<int, int> AffixInfos { get; }
        /// <summary>
        /// 附加词条通灵信息,Key:ID,Value:值
        /// </summary>
        public IReadOnlyDictionary<int, int> AffixGiftInfos { get; }
        /// <summary>
        /// 建造建筑物等级信息,Key:建筑物ID,Value:等级
        /// </summary>
        public IReadOnlyDictionary<int, int> BuildingLevels { get; }
        /// <summary>
        /// 制造消耗资源信息,Key:资源类型,Value:资源数量
        /// </summary>
        public IReadOnlyDictionary<int, int> SourceCosts { get; }
        /// <summary>
        /// 制造消耗零件信息
        /// </summary>
        public IReadOnlyList<CComponentCost> ComponentCosts { get; }
        /// <summary>
        /// 制造升级信息,key:材料类型(SourceType)
        /// </summary>
        public IReadOnlyDictionary<int, CCraftingUpData> CraftingUpDatas { get; }
        /// <summary>
        /// 可升级
        /// </summary>
        public IReadOnlyList<System.Int32> NextIDs { get; }
        /// <summary>
        /// 升级前置 0为无
        /// </summary>
        public int FromID { get; }
        /// <summary>
        /// 蓝图颜色
        /// </summary>
        public int Class { get; }

        /// <summary>
        /// Strings start as empty rather than null, so a row without a background or unlock image
        /// still returns a non-null string.
        /// </summary>
        public CBlueprintsCfg(CodedInputStream reader)
        {
            DKBackground = "";
            DKCircleBg = "";
            BgUnlock = "";
            BgMaster = "";

            ID = 0;
            IsCount = false;
            Type = 0;
            ItemLink = 0;
            GiftPower = 0;

            // Each using declaration disposes its pooled handle when the constructor exits. tmp0,
            // tmp1, tmp2, tmp3, tmp10 and tmp13 are scratch lists whose contents reach the
            // properties only through the ToArray calls at the end.
            using var giftExpPool = ListPool<int>.Get(out var tmp0);
            Power = 0;
            DKBackground = "";
            DKCircleBg = "";
            CraftingTime = 0;
            DiscountScore = 0;
            AscensionUpgrade1Type = 0;
            using var ascensionUpgrade1Pool = ListPool<int>.Get(out var tmp1);
            ShardsNeeded1 = 0;
            AscensionUpgrade2Type = 0;
            using var ascensionUpgrade2Pool = ListPool<int>.Get(out var tmp2);
            ShardsNeeded2 = 0;
            AscensionUpgrade3Type = 0;
            using var ascensionUpgrade3Pool = ListPool<int>.Get(out var tmp3);
            ShardsNeeded3 = 0;
            BgUnlock = "";
            BgMaster = "";
            // The maps are new dictionaries per row, and the row keeps them directly as its
            // properties.
            var tmpAffixInfos = new Dictionary<int, int>();
            var tmpAffixGiftInfos = new Dictionary<int, int>();
            var tmpBuildingLevels = new Dictionary<int, int>();
            var tmpSourceCosts = new Dictionary<int, int>();
            using var componentCostsPool = ListPool<CComponentCost>.Get(out var tmp10);
            var tmpCraftingUpDatas = new Dictionary<int, CCraftingUpData>();
            using var nextIDsPool = ListPool<int>.Get(out var tmp13);
            FromID = 0;
            Class = 0;

            uint tag;
            // Tags follow (field << 3) | wire type. Wire type 0 is used for varints such as 8 (ID)
            // or 240 (FromID, field 30). Wire type 2 is used for strings, packed lists and nested
            // messages such as 66 (field 8) or 226 (field 28). Tags of 128 and above, like 130,
            // take two bytes on the wire but arrive here as the plain value. Unlisted tags are
            // skipped.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.ID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        // Any non-zero varint reads as true.
                        this.IsCount = reader.ReadBool();
                        break;
                    }
                    case 24:
                    {
                        this.Type = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        this.ItemLink = reader.ReadInt32();
                        break;
                    }
                    case 40:
                    {
                        this.GiftPower = reader.ReadInt32();
                        break;
                    }
                    case 50:
                    {
                        // Packed list (field 6, wire type 2). After the length-delimited start,
                        // int32 varints are read back to back until ReachedLimit. A payload
                        // holding 5, 10 and 20 adds those three values to tmp0. If the field
                        // appears again, its values are appended rather than replacing the earlier
                        // ones.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tmpTypeItem0 = reader.ReadInt32();
                                tmp0.Add(tmpTypeItem0);
                            }
                            reader.ReadMessageEnd(false);
						}
                        break;
                    }
                    case 56:
                    {
                        this.Power = reader.ReadInt32();
                        break;
                    }
                    case 66:
                    {
                        // Interned so that rows naming the same path share one string instance.
                        this.DKBackground = string.Intern(reader.ReadString());
                        break;
                    }
                    case 74:
                    {
                        this.DKCircleBg = string.Intern(reader.ReadString());
                        break;
                    }
                    case 80:
                    {
                        // Read as a 64-bit varint so that values beyond the int range are kept.
                        this.CraftingTime = reader.ReadInt64();
                        break;
                    }
                    case 88:
                    {
                        this.DiscountScore = reader.ReadInt32();
                        break;
                    }
                    case 96:
                    {
                        this.AscensionUpgrade1Type = reader.ReadInt32();
                        break;
                    }
                    case 106:
                    {
                        // AscensionUpgrade1 data, packed like GiftExp under tag 106 = (13 << 3) |
                        // 2.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tmpTypeItem1 = reader.ReadInt32();
                                tmp1.Add(tmpTypeItem1);
                            }
                            reader.ReadMessageEnd(false);
						}
                        break;
                    }
                    case 112:
                    {
                        this.ShardsNeeded1 = reader.ReadInt32();
                        break;
                    }
                    case 120:
                    {
                        this.AscensionUpgrade2Type = reader.ReadInt32();
                        break;
                    }
                    case 130:
                    {
                        // AscensionUpgrade2 data under field 16: (16 << 3) | 2 = 130, read the
                        // same way into tmp2.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tmpTypeItem2 = reader.ReadInt32();
                                tmp2.Add(tmpTypeItem2);
                            }
                            reader.ReadMessageEnd(false);
						}
                        break;
                    }
                    case 136:
                    {
                        this.ShardsNeeded2 = reader.ReadInt32();
                        break;
                    }
                    case 144:
                    {
                        this.AscensionUpgrade3Type = reader.ReadInt32();
                        break;
                    }
                    case 154:
                    {
                        // AscensionUpgrade3 data under field 19: (19 << 3) | 2 = 154, read into
                        // tmp3.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tmpTypeItem3 = reader.ReadInt32();
                                tmp3.Add(tmpTypeItem3);
                            }
                            reader.ReadMessageEnd(false);
						}
                        break;
                    }
                    case 160:
                    {
                        this.ShardsNeeded3 = reader.ReadInt32();
                        break;
                    }
                    case 170:
                    {
                        // Fields 21 and 22 (tags 170 and 178) are interned strings, handled like
                        // the DK image fields.
                        this.BgUnlock = string.Intern(reader.ReadString());
                        break;
                    }
                    case 178:
                    {
                        this.BgMaster = string.Intern(reader.ReadString());
                        break;
                    }
                    case 186:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // AffixInfos entry (field 23) with the key under tag 8 and the value
                            // under tag 16, both varints. A missing part reads as 0, and a
                            // repeated key makes Add throw. Fields 24 to 26 below use the same
                            // layout for AffixGiftInfos, BuildingLevels and SourceCosts.
                            int key = 0;
                            int value = 0;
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
                                    case 16:
                                    {
                                        value = reader.ReadInt32();
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmpAffixInfos.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 194:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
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
                                    case 16:
                                    {
                                        value = reader.ReadInt32();
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmpAffixGiftInfos.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 202:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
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
                                    case 16:
                                    {
                                        value = reader.ReadInt32();
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmpBuildingLevels.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 210:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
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
                                    case 16:
                                    {
                                        value = reader.ReadInt32();
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmpSourceCosts.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 218:
                    {
                        // Each tag-218 occurrence is one CComponentCost (field 27, repeated
                        // message). If ReadMessageStart returns false, the default value of
                        // CComponentCost is still appended, so the list length always equals the
                        // number of tag-218 fields read.
                        CComponentCost tmpTypeItem10 = default;
                        if (reader.ReadMessageStart())
                        {
                            tmpTypeItem10 = new CComponentCost(reader);
                            reader.ReadMessageEnd(false);
						}

                        tmp10.Add(tmpTypeItem10);
                        break;
                    }
                    case 226:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            // CraftingUpDatas entry (field 28): an int key plus a nested
                            // CCraftingUpData under tag 18. Without that nested message the key
                            // maps to the type's default value.
                            CCraftingUpData value = default;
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
                                            value = new CCraftingUpData(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                       
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated key throws here as well, failing the whole row.
                            tmpCraftingUpDatas.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 234:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // NextIDs, packed like GiftExp (field 29), with values appended in
                            // stream order.
                            while (!reader.ReachedLimit)
                            {
                                int tmpTypeItem13 = reader.ReadInt32();
                                tmp13.Add(tmpTypeItem13);
                            }
                            reader.ReadMessageEnd(false);
						}
                        break;
                    }
                    case 240:
                    {
                        this.FromID = reader.ReadInt32();
                        break;
                    }
                    case 248:
                    {
                        this.Class = reader.ReadInt32();
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            // ToArray runs while the pooled lists are still live, before the using handles are
            // disposed at the end of the constructor. The properties therefore receive ToArray's
            // results rather than the pooled lists.
            this.GiftExp = tmp0.ToArray();
            this.AscensionUpgrade1 = tmp1.ToArray();
            this.AscensionUpgrade2 = tmp2.ToArray();
            this.AscensionUpgrade3 = tmp3.ToArray();
            // The maps are assigned as built, since each row created its own dictionaries above.
            this.AffixInfos = tmpAffixInfos;
            this.AffixGiftInfos = tmpAffixGiftInfos;
            this.BuildingLevels = tmpBuildingLevels;
            this.SourceCosts = tmpSourceCosts;
            this.ComponentCosts = tmp10.ToArray();
            this.CraftingUpDatas = tmpCraftingUpDatas;
            this.NextIDs = tmp13.ToArray();
        }

        
    }
}
