/*
 * Loads the grouped-reward table from a protobuf-encoded stream into three read-only lookups, and
 * shares them through one lazily built static instance. The CSpecialRewardSettlement constructor
 * walks the top-level fields in a single pass. Field 1 is a count hint. Each field-2 entry maps an
 * int key to a CSpecialRewardSettlementCfg row. Each field-3 entry maps a group key to a
 * CListInt32InnerMessage, and each field-4 entry maps a group key to an int. Rows are decoded by
 * the CSpecialRewardSettlementCfg constructor from the same reader, so reading position is shared
 * between the two. The static helpers I, Count and ContainsKey all go through Instance, and Reload
 * swaps in a freshly built table.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
/// <summary>
/// 配置 分组奖励数据表格; 运行时配置(代码生成) [ SpecialRewardSettlement ];
/// </summary>
public sealed class CSpecialRewardSettlement : ConfigBase<CSpecialRewardSettlement, CSpecialRewardSettlementCfg, int>, IConfig<CSpecialRewardSettlementCfg, int>
{
    public const  string AssetPath = "Assets/Res/Config/ProtoGen/SpecialRewardSettlement.bytes";
    public const  string FileName = "SpecialRewardSettlement.bytes";

    /// <summary>
    /// Cached table, null until Instance is first read; Reload overwrites it, so later Instance
    /// calls see the new object.
    /// </summary>
    private static CSpecialRewardSettlement sInstance;

    
    /// <summary>
    /// 配置个数
    /// </summary>
    public int   CfgCount { get; }

    /// <summary>
    /// typeID => cfg
    /// </summary>
    public System.Collections.Generic.IReadOnlyDictionary<int, CSpecialRewardSettlementCfg> Configs { get; }

    /// <summary>
    /// Built from field-3 entries: the key comes from the entry's field 1 and the value from its
    /// field 2, which stays null when the entry has no field 2.
    /// </summary>
    public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> GroupRewardIds { get; }

    /// <summary>
    /// Built from field-4 entries; an entry missing its field 2 stores 0 as the value, and one
    /// missing field 1 is stored under key 0.
    /// </summary>
    public System.Collections.Generic.IReadOnlyDictionary<int, int> GroupMaxRewardNum { get; }
    
    public CSpecialRewardSettlement(CodedInputStream reader)
    {
        // Stays 0 when the data has no field 1, in which case the dictionaries keep their default
        // capacity.
        CfgCount = 0;

        Dictionary<int, CSpecialRewardSettlementCfg> lConfigs = new Dictionary<int, CSpecialRewardSettlementCfg>();
        Dictionary<int, CListInt32InnerMessage> lGroupRewardIds = new Dictionary<int, CListInt32InnerMessage>();
        Dictionary<int, int> lGroupMaxRewardNum = new Dictionary<int, int>();

        uint lTag;
        // ReadTag returning 0 ends the loop; each tag is (field number << 3) | wire type, so 8 is
        // field 1 as a varint and 18, 26, 34 are fields 2, 3, 4 as length-delimited entries.
        while ((lTag = reader.ReadTag()) != 0)
        {
            switch (lTag)
            {
                case 8:
                    {
                        CfgCount = reader.ReadInt32();

                        // Presizes only while nothing has been added, so a count that arrives
                        // after some entries does not throw them away; e.g. CfgCount 120 with an
                        // empty dictionary gives capacity 120, while 0 or a negative count keeps
                        // the default one.
                        if (CfgCount > 0 && lConfigs.Count == 0)
                        {
                            lConfigs = new Dictionary<int, CSpecialRewardSettlementCfg>(CfgCount);
                        }
                    }
                    break;
                case 18:
                    // The entry's fields are read only when ReadMessageStart returns true;
                    // otherwise nothing is added for this tag.
                    if (reader.ReadMessageStart())
                    {
                        // An entry without field 1 is filed under key 0, and one without field 2
                        // keeps a null row.
                        int lKey = 0;
                        CSpecialRewardSettlementCfg lValue = default;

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
                                        lValue = new CSpecialRewardSettlementCfg(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Dictionary.Add throws ArgumentException on a repeated key, which ends
                        // construction of the whole table.
                        lConfigs.Add(lKey, lValue);

                        // Closes the entry so the outer loop resumes at the next top-level tag.
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 26:
                    if (reader.ReadMessageStart())
                    {
                        int lKey = 0;
                        CListInt32InnerMessage lValue = default;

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
                                        lValue = new CListInt32InnerMessage(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Same duplicate-key rule as Configs: a repeated group key throws.
                        lGroupRewardIds.Add(lKey, lValue);

                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 34:
                    if (reader.ReadMessageStart())
                    {
                        int lKey = 0;
                        int lValue = 0;

                        uint lTag_Inner;
                        while ((lTag_Inner = reader.ReadTag()) != 0)
                        {
                            switch (lTag_Inner)
                            {
                                case 8:
                                    lKey = reader.ReadInt32();
                                    break;
                                case 16:
                                    // Tag 16 is field 2 as a varint, which holds the int value of
                                    // the group entry.
                                    lValue = reader.ReadInt32();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        lGroupMaxRewardNum.Add(lKey, lValue);

                        reader.ReadMessageEnd(false);
                    }
                    break;
                default:
                    // Unknown top-level fields are skipped, so extra columns in the data do not
                    // stop the load.
                    reader.SkipLastField();
                    break;
            }
        }

        // Published only after the loop, so the properties are set once from the fully filled
        // dictionaries.
        Configs = lConfigs;
        GroupRewardIds = lGroupRewardIds;
        GroupMaxRewardNum = lGroupMaxRewardNum;
    }

    /// <summary>
    /// Builds the table on first access and returns the cached one after that.
    /// </summary>
    public static CSpecialRewardSettlement Instance =>
        sInstance ?? (sInstance = CreateInstance(AssetPath));

    public static CSpecialRewardSettlementCfg I(int typeID)
    {
        // Returns null for an id that has no row, so callers must check before using the result.
        return Instance.Configs.TryGetValue(typeID, out CSpecialRewardSettlementCfg cfg) ? cfg : default;
    }

    /// <summary>
    /// Counts rows actually read, which can differ from CfgCount, the value written in the data.
    /// </summary>
    public static int Count => Instance.Configs.Count;

    public static bool ContainsKey(int typeID)
    {
        return Instance.Configs.ContainsKey(typeID);
    }

    public static void Reload()
    {
        // Rebuilds unconditionally; code still holding the previous instance keeps seeing the old
        // data.
        sInstance = CreateInstance(AssetPath);
    }
}

/// <summary>
/// 配置 分组奖励数据表格; 运行时配置(类定义) [ SpecialRewardSettlement ];
/// </summary>
public sealed class CSpecialRewardSettlementCfg : ICfgProtoBase, IRankRewardBase
{
    /// <summary>
    /// 编号 [ SpecialRewardSettlement.ID ];
    /// </summary>
    public int ID { get; }

    /// <summary>
    /// 分组 [ SpecialRewardSettlement.GroupId ];
    /// </summary>
    public int GroupId { get; }

    /// <summary>
    /// 最高排名 [ SpecialRewardSettlement.RankSlotBegin ];
    /// </summary>
    public int RankSlotBegin { get; }

    /// <summary>
    /// 最低排名 [ SpecialRewardSettlement.RankSlotEnd ];
    /// </summary>
    public int RankSlotEnd { get; }

    /// <summary>
    /// 对应的奖励 [ SpecialRewardSettlement.RewardID ];
    /// </summary>
    public int RewardID { get; }
    
    /// <summary>
    /// Reads one row from the shared reader: tags 8, 16, 24, 32, 40 are fields 1 to 5 as varints,
    /// and any field not present keeps the 0 set here.
    /// </summary>
    public CSpecialRewardSettlementCfg(CodedInputStream reader)
    {
        ID = 0;
        GroupId = 0;
        RankSlotBegin = 0;
        RankSlotEnd = 0;
        RewardID = 0;
        {
            uint lTag;
            while ((lTag = reader.ReadTag()) != 0)
            {
                switch (lTag)
                {
                    case 8: ID = reader.ReadInt32();
                        break;

                    case 16: GroupId = reader.ReadInt32();
                        break;

                    case 24: RankSlotBegin = reader.ReadInt32();
                        break;

                    case 32: RankSlotEnd = reader.ReadInt32();
                        break;

                    case 40: RewardID = reader.ReadInt32();
                        break;

                    default:
                        // Unknown row fields are skipped, so their bytes are consumed.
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
