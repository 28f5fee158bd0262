/*
 * Loads the StarFishBuyPrice table from a protobuf-encoded stream into a read-only dictionary of
 * rows plus an id list, and shares them through one lazily built static instance. The
 * CStarFishBuyPrice constructor reads a count hint from field 1, key/row pairs from field-2
 * entries, and a run of int32 values from field 3 into a pooled list. At the end it copies that
 * list into the SortedIDs array. Rows are decoded by the CStarFishBuyPriceCfg constructor from the
 * same reader. The static helpers I, Count and ContainsKey go through Instance, and Reload
 * replaces it.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
/// <summary>
/// 配置 海星卡池价格变化表; 运行时配置(代码生成) [ StarFishBuyPrice ];
/// </summary>
public sealed class CStarFishBuyPrice : ConfigBase<CStarFishBuyPrice, CStarFishBuyPriceCfg, int>, IConfig<CStarFishBuyPriceCfg, int>
{
    public const  string AssetPath = "Assets/Res/Config/ProtoGen/StarFishBuyPrice.bytes";
    public const  string FileName = "StarFishBuyPrice.bytes";

    /// <summary>
    /// Cached table, null until Instance is first read and replaced by Reload.
    /// </summary>
    private static CStarFishBuyPrice sInstance;

    
    /// <summary>
    /// 配置个数
    /// </summary>
    public int   CfgCount { get; }

    /// <summary>
    /// typeID => cfg
    /// </summary>
    public System.Collections.Generic.IReadOnlyDictionary<int, CStarFishBuyPriceCfg> Configs { get; }

    /// <summary>
    /// 排序后的id
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> SortedIDs { get; }
    
    public CStarFishBuyPrice(CodedInputStream reader)
    {
        CfgCount = 0;

        Dictionary<int, CStarFishBuyPriceCfg> lConfigs = new Dictionary<int, CStarFishBuyPriceCfg>();

        // The list comes from ListPool with a using declaration, so its disposable is disposed
        // when the constructor returns; SortedIDs therefore takes a copy of the list and does not
        // keep the list itself.
        using var _sortedIDs = ListPool<int>.Get(out var lSortedIDs);
        {
            uint lTag;
            // Tag 8 is field 1 as a varint, and tags 18 and 26 are fields 2 and 3 as
            // length-delimited; ReadTag returning 0 ends the loop.
            while ((lTag = reader.ReadTag()) != 0)
            {
                switch (lTag)
                {
                    case 8:
                        {
                            CfgCount = reader.ReadInt32();

                            // Presizes only while the dictionary is empty, so entries read before
                            // a late count field are kept.
                            if (CfgCount > 0 && lConfigs.Count == 0)
                            {
                                lConfigs = new Dictionary<int, CStarFishBuyPriceCfg>(CfgCount);
                            }
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int lKey = 0;
                            CStarFishBuyPriceCfg lValue = default;

                            uint lTag_Inner;
                            while ((lTag_Inner = reader.ReadTag()) != 0)
                            {
                                switch (lTag_Inner)
                                {
                                    case 8:
                                        lKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            lValue = new CStarFishBuyPriceCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A missing key field files the row under 0, a missing row stores
                            // null, and a repeated key makes Dictionary.Add throw.
                            lConfigs.Add(lKey, lValue);

                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            // Reads varint ids until the entry's limit is reached; several field-3
                            // entries append in the order they appear, and no sorting is done
                            // here.
                            while (!reader.ReachedLimit)
                            {
                                var lTempData = reader.ReadInt32();
                                lSortedIDs.Add(lTempData);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            Configs = lConfigs;
            // ToArray copies the ids into a new array, so SortedIDs keeps its values after the
            // pooled list is disposed.
            SortedIDs = lSortedIDs.ToArray();
        }
    }

    public static CStarFishBuyPrice Instance =>
        sInstance ?? (sInstance = CreateInstance(AssetPath));

    public static CStarFishBuyPriceCfg I(int typeID)
    {
        // Returns null when the id has no row.
        return Instance.Configs.TryGetValue(typeID, out CStarFishBuyPriceCfg cfg) ? cfg : default;
    }

    /// <summary>
    /// Counts rows in Configs, not the ids in SortedIDs or the CfgCount value.
    /// </summary>
    public static int Count => Instance.Configs.Count;

    public static bool ContainsKey(int typeID)
    {
        return Instance.Configs.ContainsKey(typeID);
    }

    public static void Reload()
    {
        // Rebuilds unconditionally; references to the old instance keep the old data.
        sInstance = CreateInstance(AssetPath);
    }
}

/// <summary>
/// 配置 海星卡池价格变化表; 运行时配置(类定义) [ StarFishBuyPrice ];
/// </summary>
public sealed class CStarFishBuyPriceCfg : ICfgProtoBase
{
    /// <summary>
    /// 编号 [ StarFishBuyPrice.ID ];
    /// </summary>
    public int ID { get; }

    /// <summary>
    /// 购买次数 [ StarFishBuyPrice.BuyNum ];
    /// </summary>
    public int BuyNum { get; }

    /// <summary>
    /// 每次购买增加伊甸园卡价格 [ StarFishBuyPrice.PriceIncrease ];
    /// </summary>
    public int PriceIncrease { get; }
    
    /// <summary>
    /// Tags 8, 16, 24 are fields 1, 2, 3 as varints; any field not present keeps the 0 set here,
    /// and other fields are skipped.
    /// </summary>
    public CStarFishBuyPriceCfg(CodedInputStream reader)
    {
        ID = 0;
        BuyNum = 0;
        PriceIncrease = 0;
        {
            uint lTag;
            while ((lTag = reader.ReadTag()) != 0)
            {
                switch (lTag)
                {
                    case 8: ID = reader.ReadInt32();
                        break;

                    case 16: BuyNum = reader.ReadInt32();
                        break;

                    case 24: PriceIncrease = reader.ReadInt32();
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }


    #region Extensions
    #endregion Extensions
}
}
