/*
 * Decodes the power-progress table into a map of rows by ID plus three lookups stored in the data:
 * Day2Ids maps an int to a CRLevelPowerProgress, Level2Ids maps an int to an int, and SortLevelIds
 * is an ordered int list, alongside MaxID. Field 1 is the row count, fields 2, 3 and 4 are
 * repeated map entries, field 5 is a packed int list and field 6 is MaxID. All three maps decode
 * the same way: a nested entry with the key in field 1 and the value in field 2. The static
 * accessors load the table through Instance on first use, and Reload rebuilds it.
 */
namespace GameCommon.Cfg;

using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using DynamicObject = System.Object;
// ReSharper disable All

/// <summary>战力进度配置表</summary>
public sealed class CPowerProgress : ConfigBase<CPowerProgress, CPowerProgressCfg, int>, IConfig<CPowerProgressCfg, int>, ICfgProtoBase
{
    public const string AssetPath = "Assets/Res/Config/ProtoGen/PowerProgress.bytes";
    public const string FileName = "PowerProgress.bytes";
    /// <summary>
    /// Cached table; null until the first Instance access or Reload.
    /// </summary>
    private static CPowerProgress sInstance;
    /// <summary>配置数目</summary>
    public int CfgCount { get; }
    /// <summary>配置</summary>
    public IReadOnlyDictionary<int, CPowerProgressCfg> Configs { get; }
    /// <summary>按天对应生命等级</summary>
    public IReadOnlyDictionary<int, CRLevelPowerProgress> Day2Ids { get; }
    /// <summary>等级对应生命周期ID</summary>
    public IReadOnlyDictionary<int, int> Level2Ids { get; }
    /// <summary>关卡ID进度排序(根据配置ID排序)</summary>
    public IReadOnlyList<int> SortLevelIds { get; }
    /// <summary>最大ID</summary>
    public int MaxID { get; }

    public CPowerProgress(CodedInputStream reader)
    {
        // Every collection starts empty and MaxID starts at 0, so a file lacking a section yields
        // an empty map or list rather than null.
        CfgCount = 0;
        var tmpConfigs = new Dictionary<int, CPowerProgressCfg>();
        var tmpDay2Ids = new Dictionary<int, CRLevelPowerProgress>();
        var tmpLevel2Ids = new Dictionary<int, int>();
        using var __tmpList0 = ListPool<int>.Get(out var tmpSortLevelIds);
        MaxID = 0;
        // Tag 8 is field 1 as a varint; 18, 26, 34 and 42 are fields 2 to 5, length-delimited; 48
        // is field 6 as a varint. A ReadTag result of 0 ends the loop.
        while (reader.ReadTag() is var __tag__ && __tag__ != 0)
        {
            switch(__tag__)
            {
                case 8:
                {
                    CfgCount = reader.ReadInt32();
                    // The dictionary is pre-sized only while it is still empty, so a late count
                    // cannot discard rows already added; a count of 0 or less keeps the default
                    // capacity.
                    if(CfgCount > 0 && tmpConfigs.Count == 0)
                        tmpConfigs = new Dictionary<int, CPowerProgressCfg>(CfgCount);
                    break;
                }
                case 18:
                {
                    if(reader.ReadMessageStart())
                    {
                        // An entry missing its key is stored under 0, and one missing its row
                        // stores null.
                        int tmpKey = 0;
                        CPowerProgressCfg tmpValue = null;
                        while (reader.ReadTag() is var __tag__1 && __tag__1 != 0)
                        {
                            switch(__tag__1)
                            {
                                case 8:
                                {
                                    tmpKey = reader.ReadInt32();
                                    break;
                                }
                                case 18:
                                {
                                    if(reader.ReadMessageStart())
                                    {
                                        tmpValue = new CPowerProgressCfg(reader);
                                        reader.ReadMessageEnd();
                                    }
                                    break;
                                }
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Dictionary.Add throws ArgumentException on a repeated key, so duplicate
                        // row IDs stop the load.
                        tmpConfigs.Add(tmpKey, tmpValue);
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                case 26:
                {
                    // Day2Ids entries share the row-entry shape, but the value is decoded as a
                    // CRLevelPowerProgress; an entry without a value field maps its key to null.
                    if(reader.ReadMessageStart())
                    {
                        int tmpKey = 0;
                        CRLevelPowerProgress tmpValue = null;
                        while (reader.ReadTag() is var __tag__2 && __tag__2 != 0)
                        {
                            switch(__tag__2)
                            {
                                case 8:
                                {
                                    tmpKey = reader.ReadInt32();
                                    break;
                                }
                                case 18:
                                {
                                    if(reader.ReadMessageStart())
                                    {
                                        tmpValue = new CRLevelPowerProgress(reader);
                                        reader.ReadMessageEnd();
                                    }
                                    break;
                                }
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // A repeated Day2Ids key throws here as well.
                        tmpDay2Ids.Add(tmpKey, tmpValue);
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                case 34:
                {
                    if(reader.ReadMessageStart())
                    {
                        // Level2Ids values are plain varints in field 2 (tag 16), not nested
                        // messages, so an entry with only key 5 gives Level2Ids[5] == 0.
                        int tmpKey = 0;
                        int tmpValue = 0;
                        while (reader.ReadTag() is var __tag__3 && __tag__3 != 0)
                        {
                            switch(__tag__3)
                            {
                                case 8:
                                {
                                    tmpKey = reader.ReadInt32();
                                    break;
                                }
                                case 16:
                                {
                                    tmpValue = reader.ReadInt32();
                                    break;
                                }
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Duplicate keys throw here too, the same as for Configs and Day2Ids.
                        tmpLevel2Ids.Add(tmpKey, tmpValue);
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                case 42:
                {
                    if(reader.ReadMessageStart())
                    {
                        // The packed values are appended in file order, and that order is exactly
                        // what SortLevelIds exposes; nothing here sorts them.
                        while(!reader.ReachedLimit)
                        {
                            var tmpKey = reader.ReadInt32();
                            tmpSortLevelIds.Add(tmpKey);
                        }
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                case 48:
                {
                    // MaxID is taken as stored in the data, not computed from the keys of Configs.
                    MaxID = reader.ReadInt32();
                    break;
                }
                default:
                    // Unknown top-level fields are skipped, so extra sections in the file do not
                    // break loading.
                    reader.SkipLastField();
                    break;
            }
        }
        Configs = tmpConfigs;
        Day2Ids = tmpDay2Ids;
        Level2Ids = tmpLevel2Ids;
        // ToArray copies the pooled list before the using declaration disposes it at the end of
        // the constructor.
        SortLevelIds = tmpSortLevelIds.ToArray();
    }

    /// <summary>
    /// Builds the table on first access and keeps it until Reload.
    /// </summary>
    public static CPowerProgress Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

    /// <summary>通过主键获得CPowerProgress的行配置</summary>
    public static CPowerProgressCfg I(int typeID)
    {
        // A missing ID gives null rather than an exception.
        if(!Instance.Configs.TryGetValue(typeID, out var rCfg))
            return null;
        return rCfg;
    }

    /// <summary><c>Configs</c>的数量.</summary>
    public static int Count => Instance.Configs.Count;

    /// <summary>如果表罕<c>Configs</c>包含具有指定键的元素, 则为<c>true</c>; 否则为<c>false</c>.</summary>
    public static bool ContainsKey(int typeID)
    {
        return Instance.Configs.ContainsKey(typeID);
    }

    public static void Reload()
    {
        // Replaces the cached table; earlier references keep the old data.
        sInstance = CreateInstance(AssetPath);
    }
}
