/*
 * Loads the stage-progress table from a protobuf-encoded stream into three read-only lookups, and
 * shares them through one lazily built static instance. The CStageProgress constructor reads a
 * count hint from field 1. It then reads key/row pairs from field-2 entries, and group-keyed
 * CListInt32InnerMessage values from field-3 entries (Group2Ids) and field-4 entries
 * (Group2RewardIds). Rows are decoded by the CStageProgressCfg constructor from the same reader.
 * The static helpers I, Count and ContainsKey go through Instance, and Reload replaces it. Each
 * row lazily builds and keeps its stage-name text key.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
/// <summary>
/// 配置 星王养成通行证关卡数据; 运行时配置(代码生成) [ StageProgress ];
/// </summary>
public sealed class CStageProgress : ConfigBase<CStageProgress, CStageProgressCfg, int>, IConfig<CStageProgressCfg, int>
{
    public const  string AssetPath = "Assets/Res/Config/ProtoGen/StageProgress.bytes";
    public const  string FileName = "StageProgress.bytes";

    /// <summary>
    /// Cached table, null until Instance is first read and replaced by Reload.
    /// </summary>
    private static CStageProgress sInstance;

    
    /// <summary>
    /// 配置个数
    /// </summary>
    public int   CfgCount { get; }

    /// <summary>
    /// typeID => cfg
    /// </summary>
    public System.Collections.Generic.IReadOnlyDictionary<int, CStageProgressCfg> Configs { get; }

    /// <summary>
    /// Filled from field-3 entries: the key is the entry's field 1, and the value is its field 2,
    /// which stays null when that field is absent.
    /// </summary>
    public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> Group2Ids { get; }

    /// <summary>
    /// Filled from field-4 entries in the same key/value layout as Group2Ids.
    /// </summary>
    public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> Group2RewardIds { get; }
    
    public CStageProgress(CodedInputStream reader)
    {
        CfgCount = 0;

        Dictionary<int, CStageProgressCfg> lConfigs = new Dictionary<int, CStageProgressCfg>();
        Dictionary<int, CListInt32InnerMessage> lGroup2Ids = new Dictionary<int, CListInt32InnerMessage>();
        Dictionary<int, CListInt32InnerMessage> lGroup2RewardIds = new Dictionary<int, CListInt32InnerMessage>();

        uint lTag;
        // ReadTag returning 0 ends the loop; tag 8 is field 1 as a varint, and tags 18, 26, 34 are
        // fields 2, 3, 4 as length-delimited entries.
        while ((lTag = reader.ReadTag()) != 0)
        {
            switch (lTag)
            {
                case 8:
                    {
                        CfgCount = reader.ReadInt32();

                        // Presizes only while the dictionary is still empty, so a count field
                        // arriving after entries does not drop them; e.g. CfgCount 50 gives
                        // capacity 50.
                        if (CfgCount > 0 && lConfigs.Count == 0)
                        {
                            lConfigs = new Dictionary<int, CStageProgressCfg>(CfgCount);
                        }
                    }
                    break;
                case 18:
                    // Fields are read only when ReadMessageStart returns true; otherwise this tag
                    // adds nothing.
                    if (reader.ReadMessageStart())
                    {
                        int lKey = 0;
                        CStageProgressCfg lValue = default;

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
                                        lValue = new CStageProgressCfg(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // A missing key field files the row under 0, a missing row stores null,
                        // and a repeated key makes Dictionary.Add throw and stop the load.
                        lConfigs.Add(lKey, lValue);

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
                        // A repeated group key throws here, as in Configs.
                        lGroup2Ids.Add(lKey, lValue);

                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 34:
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
                        // A repeated group key throws here too, and an entry without field 2
                        // stores null.
                        lGroup2RewardIds.Add(lKey, lValue);

                        reader.ReadMessageEnd(false);
                    }
                    break;
                default:
                    // Unknown top-level fields are skipped, so added columns do not stop the load.
                    reader.SkipLastField();
                    break;
            }
        }

        // Assigned after the loop so each property is set once from its filled dictionary.
        Configs = lConfigs;
        Group2Ids = lGroup2Ids;
        Group2RewardIds = lGroup2RewardIds;
    }

    /// <summary>
    /// Builds on first access and returns the cached table afterwards.
    /// </summary>
    public static CStageProgress Instance =>
        sInstance ?? (sInstance = CreateInstance(AssetPath));

    public static CStageProgressCfg I(int typeID)
    {
        // Returns null when the id has no row.
        return Instance.Configs.TryGetValue(typeID, out CStageProgressCfg cfg) ? cfg : default;
    }

    /// <summary>
    /// Counts rows actually read, which can differ from CfgCount.
    /// </summary>
    public static int Count => Instance.Configs.Count;

    public static bool ContainsKey(int typeID)
    {
        return Instance.Configs.ContainsKey(typeID);
    }

    public static void Reload()
    {
        // Rebuilds unconditionally; code holding the old instance keeps the old data.
        sInstance = CreateInstance(AssetPath);
    }
}

/// <summary>
/// 配置 星王养成通行证关卡数据; 运行时配置(类定义) [ StageProgress ];
/// </summary>
public sealed class CStageProgressCfg : ICfgProtoBase
{
    /// <summary>
    /// 编号 [ StageProgress.ID ];
    /// </summary>
    public int ID { get; }

    /// <summary>
    /// 分组 [ StageProgress.GroupID ];
    /// </summary>
    public int GroupID { get; }

    /// <summary>
    /// 对接条件表 [ StageProgress.StageCondition ];
    /// </summary>
    public int StageCondition { get; }

    /// <summary>
    /// 对应的奖励 [ StageProgress.RewardID ];
    /// </summary>
    public int RewardID { get; }

    /// <summary>
    /// 对应基础内容ID [ StageProgress.BaseContentGroupID ];
    /// </summary>
    public int BaseContentGroupID { get; }

    /// <summary>
    /// 对应轮回开启内容ID [ StageProgress.LoopContentGroupID ];
    /// </summary>
    public int LoopContentGroupID { get; }
    
    /// <summary>
    /// Tags 8, 16, 32, 40, 48, 56 are fields 1, 2, 4, 5, 6, 7 as varints; a field-3 value (tag 24)
    /// is not assigned and falls to the default branch, and absent fields keep the 0 set here.
    /// </summary>
    public CStageProgressCfg(CodedInputStream reader)
    {
        ID = 0;
        GroupID = 0;
        StageCondition = 0;
        RewardID = 0;
        BaseContentGroupID = 0;
        LoopContentGroupID = 0;
        {
            uint lTag;
            while ((lTag = reader.ReadTag()) != 0)
            {
                switch (lTag)
                {
                    case 8: ID = reader.ReadInt32();
                        break;

                    case 16: GroupID = reader.ReadInt32();
                        break;

                    case 32: StageCondition = reader.ReadInt32();
                        break;

                    case 40: RewardID = reader.ReadInt32();
                        break;

                    case 48: BaseContentGroupID = reader.ReadInt32();
                        break;

                    case 56: LoopContentGroupID = reader.ReadInt32();
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// key = TXT_StageProgress_StageName_{this.ID} ( 标题描述文本 KEY )
    /// </summary>
    private string mStageName;

    /// <summary>
    /// 标题描述文本 KEY
    /// </summary>
    public string StageName
    {
        get
        {
            // The key is built only on the first get and kept; if the helper returns null, it is
            // called again on the next get.
            if (mStageName == null)
            {
                // Built from the row's ID, e.g. ID 12 gives "TXT_StageProgress_StageName_12", and
                // interned so equal keys share one string.
                mStageName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_StageProgress_StageName_{this.ID}"));
            }

            return mStageName;
        }
    }
    

    #region Extensions
    #endregion Extensions
}
}
