/*
 * Loads the stage-condition table from a protobuf-encoded stream into a read-only dictionary keyed
 * by int, and shares it through one lazily built static instance. The CStageCondition constructor
 * reads a count hint from field 1 and one key/row pair from each field-2 entry. It hands the
 * shared reader to the CStageConditionCfg constructor to decode each row. The static helpers I,
 * Count and ContainsKey go through Instance, and Reload replaces it. Each row also builds its
 * description text key on first read and keeps it.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
/// <summary>
/// 配置 星王养成通行证关卡通过条件数据; 运行时配置(代码生成) [ StageCondition ];
/// </summary>
public sealed class CStageCondition : ConfigBase<CStageCondition, CStageConditionCfg, int>, IConfig<CStageConditionCfg, int>
{
    public const  string AssetPath = "Assets/Res/Config/ProtoGen/StageCondition.bytes";
    public const  string FileName = "StageCondition.bytes";

    /// <summary>
    /// Cached table, null until Instance is first read and replaced by Reload.
    /// </summary>
    private static CStageCondition sInstance;

    
    /// <summary>
    /// 配置个数
    /// </summary>
    public int   CfgCount { get; }

    /// <summary>
    /// typeID => cfg
    /// </summary>
    public System.Collections.Generic.IReadOnlyDictionary<int, CStageConditionCfg> Configs { get; }
    
    public CStageCondition(CodedInputStream reader)
    {
        CfgCount = 0;

        Dictionary<int, CStageConditionCfg> lConfigs = new Dictionary<int, CStageConditionCfg>();

        uint lTag;
        // Tags are (field number << 3) | wire type: 8 is the varint count in field 1 and 18 is a
        // length-delimited entry in field 2; ReadTag returning 0 ends the loop.
        while ((lTag = reader.ReadTag()) != 0)
        {
            switch (lTag)
            {
                case 8:
                    {
                        CfgCount = reader.ReadInt32();

                        // Presizes only while the dictionary is empty, so entries read before a
                        // late count field are kept.
                        if (CfgCount > 0 && lConfigs.Count == 0)
                        {
                            lConfigs = new Dictionary<int, CStageConditionCfg>(CfgCount);
                        }
                    }
                    break;
                case 18:
                    // Fields are read only when ReadMessageStart returns true; otherwise this tag
                    // adds nothing.
                    if (reader.ReadMessageStart())
                    {
                        int lKey = 0;
                        CStageConditionCfg lValue = default;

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
                                        lValue = new CStageConditionCfg(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // A missing key field files the row under 0, a missing row stores null,
                        // and a repeated key makes Dictionary.Add throw.
                        lConfigs.Add(lKey, lValue);

                        reader.ReadMessageEnd(false);
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
            }
        }

        Configs = lConfigs;
    }

    public static CStageCondition Instance =>
        sInstance ?? (sInstance = CreateInstance(AssetPath));

    public static CStageConditionCfg I(int typeID)
    {
        // Returns null when the id has no row.
        return Instance.Configs.TryGetValue(typeID, out CStageConditionCfg cfg) ? cfg : default;
    }

    /// <summary>
    /// Counts rows actually read, not the CfgCount value from the data.
    /// </summary>
    public static int Count => Instance.Configs.Count;

    public static bool ContainsKey(int typeID)
    {
        return Instance.Configs.ContainsKey(typeID);
    }

    public static void Reload()
    {
        // Rebuilds unconditionally; references to the old instance keep the old rows.
        sInstance = CreateInstance(AssetPath);
    }
}

/// <summary>
/// 配置 星王养成通行证关卡通过条件数据; 运行时配置(类定义) [ StageCondition ];
/// </summary>
public sealed class CStageConditionCfg : ICfgProtoBase
{
    /// <summary>
    /// 编号 [ StageCondition.ID ];
    /// </summary>
    public int ID { get; }

    /// <summary>
    /// 条件类型 [ StageCondition.ConditionType ];
    /// </summary>
    public int ConditionType { get; }

    /// <summary>
    /// 值类型 [ StageCondition.ValType ];
    /// </summary>
    public int ValType { get; }

    /// <summary>
    /// 达成数量 [ StageCondition.ConditionValue ];
    /// </summary>
    public int ConditionValue { get; }
    
    /// <summary>
    /// Tags 8, 24, 32, 40 are fields 1, 3, 4, 5 as varints; a field-2 value (tag 16) is not
    /// assigned and is skipped by the default branch, and absent fields keep the 0 set here.
    /// </summary>
    public CStageConditionCfg(CodedInputStream reader)
    {
        ID = 0;
        ConditionType = 0;
        ValType = 0;
        ConditionValue = 0;
        {
            uint lTag;
            while ((lTag = reader.ReadTag()) != 0)
            {
                switch (lTag)
                {
                    case 8: ID = reader.ReadInt32();
                        break;

                    case 24: ConditionType = reader.ReadInt32();
                        break;

                    case 32: ValType = reader.ReadInt32();
                        break;

                    case 40: ConditionValue = reader.ReadInt32();
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// key = TXT_StageCondition_ConditionDesc_{this.ID} ( 通行证关卡解锁条件 KEY )
    /// </summary>
    private string mConditionDesc;

    /// <summary>
    /// 通行证关卡解锁条件 KEY
    /// </summary>
    public string ConditionDesc
    {
        get
        {
            // The key is built only on the first get and kept after that; if the helper returns
            // null, the next get calls it again.
            if (mConditionDesc == null)
            {
                // The key is built from the row's ID, e.g. ID 7 gives
                // "TXT_StageCondition_ConditionDesc_7", and it is interned so rows share one
                // string per distinct key.
                mConditionDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_StageCondition_ConditionDesc_{this.ID}"));
            }

            return mConditionDesc;
        }
    }
    

    #region Extensions
    #endregion Extensions
}
}
