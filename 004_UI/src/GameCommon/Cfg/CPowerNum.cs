/*
 * Decodes the power-count table from protobuf bytes into a read-only map of rows keyed by int ID,
 * plus MaxProgressId and an ordered list of group IDs, and exposes the result through a lazily
 * created static instance. The constructor walks the top-level fields. Field 1 is the row count,
 * field 2 repeats map entries that each hold a key and a nested CPowerNumCfg row, field 3 is
 * MaxProgressId and field 4 is a packed list of group IDs. The static I, Count and ContainsKey all
 * go through Instance, so whichever is called first loads the asset. Reload swaps in a freshly
 * built table.
 */
namespace GameCommon.Cfg;

using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using DynamicObject = System.Object;
// ReSharper disable All

/// <summary>战力数量配置表</summary>
public sealed class CPowerNum : ConfigBase<CPowerNum, CPowerNumCfg, int>, IConfig<CPowerNumCfg, int>, ICfgProtoBase
{
    public const string AssetPath = "Assets/Res/Config/ProtoGen/PowerNum.bytes";
    public const string FileName = "PowerNum.bytes";
    /// <summary>
    /// Cached table; null until the first Instance access or Reload.
    /// </summary>
    private static CPowerNum sInstance;
    /// <summary>配置数目</summary>
    public int CfgCount { get; }
    /// <summary>配置</summary>
    public IReadOnlyDictionary<int, CPowerNumCfg> Configs { get; }
    /// <summary>MaxProgressId(对应CPowerProgress.SortLevelIds分组最大长度)</summary>
    public int MaxProgressId { get; }
    /// <summary>组ID列表</summary>
    public IReadOnlyList<int> GroupIds { get; }

    public CPowerNum(CodedInputStream reader)
    {
        CfgCount = 0;
        var tmpConfigs = new Dictionary<int, CPowerNumCfg>();
        MaxProgressId = 0;
        using var __tmpList0 = ListPool<int>.Get(out var tmpGroupIds);
        // Tags follow the protobuf rule tag = field number × 8 + wire type. So 8 is field 1 as a
        // varint, 18 is field 2 length-delimited, 24 is field 3 varint and 34 is field 4
        // length-delimited; a ReadTag result of 0 ends the loop.
        while (reader.ReadTag() is var __tag__ && __tag__ != 0)
        {
            switch(__tag__)
            {
                case 8:
                {
                    CfgCount = reader.ReadInt32();
                    // The dictionary is pre-sized only while no rows have been added, so a count
                    // that arrives after some entries does not replace the dictionary and drop
                    // them; a count of 0 or less keeps the default capacity.
                    if(CfgCount > 0 && tmpConfigs.Count == 0)
                        tmpConfigs = new Dictionary<int, CPowerNumCfg>(CfgCount);
                    break;
                }
                case 18:
                {
                    if(reader.ReadMessageStart())
                    {
                        // Each map entry starts with key 0 and a null row, so an entry missing
                        // either field is still added with those defaults.
                        int tmpKey = 0;
                        CPowerNumCfg tmpValue = null;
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
                                        tmpValue = new CPowerNumCfg(reader);
                                        reader.ReadMessageEnd();
                                    }
                                    break;
                                }
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Dictionary.Add throws ArgumentException when two entries share a key, so
                        // a duplicate ID in the data aborts the load instead of overwriting the
                        // first row.
                        tmpConfigs.Add(tmpKey, tmpValue);
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                case 24:
                {
                    MaxProgressId = reader.ReadInt32();
                    break;
                }
                case 34:
                {
                    if(reader.ReadMessageStart())
                    {
                        // Field 4 is packed: a run of varints read one at a time until
                        // ReachedLimit is true, so values 3, 7, 9 in the data give GroupIds [3, 7,
                        // 9] in file order.
                        while(!reader.ReachedLimit)
                        {
                            var tmpKey = reader.ReadInt32();
                            tmpGroupIds.Add(tmpKey);
                        }
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                default:
                    // Unknown fields are skipped, so a data file carrying extra fields still
                    // loads.
                    reader.SkipLastField();
                    break;
            }
        }
        Configs = tmpConfigs;
        // ToArray copies the pooled list, so GroupIds does not refer to the list that the using
        // declaration disposes when the constructor ends.
        GroupIds = tmpGroupIds.ToArray();
    }

    /// <summary>
    /// Builds the table on first access and keeps it until Reload replaces it.
    /// </summary>
    public static CPowerNum Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

    /// <summary>通过主键获得CPowerNum的行配置</summary>
    public static CPowerNumCfg I(int typeID)
    {
        // A missing ID gives null rather than throwing, so callers must check the result.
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
        // Builds a new table and replaces the cached one; code still holding the old instance or
        // its Configs keeps seeing the old data.
        sInstance = CreateInstance(AssetPath);
    }
}
