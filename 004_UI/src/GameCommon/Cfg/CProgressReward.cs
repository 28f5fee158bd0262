/*
 * Decodes the progress-reward table into two maps: Configs, from int ID to CProgressRewardCfg
 * rows, and Group2Ids, from an int key to a CListInt32InnerMessage. Both are built from repeated
 * protobuf map entries. Field 1 holds the row count, field 2 the row entries and field 3 the
 * Group2Ids entries; each entry keeps its key in field 1 and its nested value in field 2. Static
 * access goes through a lazily loaded instance, and Reload rebuilds it from the asset.
 */
namespace GameCommon.Cfg;

using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using DynamicObject = System.Object;
// ReSharper disable All

public sealed class CProgressReward : ConfigBase<CProgressReward, CProgressRewardCfg, int>, IConfig<CProgressRewardCfg, int>, ICfgProtoBase
{
    public const string AssetPath = "Assets/Res/Config/ProtoGen/ProgressReward.bytes";
    public const string FileName = "ProgressReward.bytes";
    /// <summary>
    /// Cached table; null until the first Instance access or Reload.
    /// </summary>
    private static CProgressReward sInstance;
    /// <summary>配置数目</summary>
    public int CfgCount { get; }
    /// <summary>配置</summary>
    public IReadOnlyDictionary<int, CProgressRewardCfg> Configs { get; }
    public IReadOnlyDictionary<int, CListInt32InnerMessage> Group2Ids { get; }

    public CProgressReward(CodedInputStream reader)
    {
        CfgCount = 0;
        var tmpConfigs = new Dictionary<int, CProgressRewardCfg>();
        var tmpGroup2Ids = new Dictionary<int, CListInt32InnerMessage>();
        while (reader.ReadTag() is var __tag__ && __tag__ != 0)
        {
            switch(__tag__)
            {
                case 8:
                {
                    CfgCount = reader.ReadInt32();
                    // The row dictionary is pre-sized only while still empty, so rows already
                    // decoded are kept. The count does not size Group2Ids.
                    if(CfgCount > 0 && tmpConfigs.Count == 0)
                        tmpConfigs = new Dictionary<int, CProgressRewardCfg>(CfgCount);
                    break;
                }
                case 18:
                {
                    if(reader.ReadMessageStart())
                    {
                        // An entry missing its key is stored under 0, and one missing its row
                        // stores null.
                        int tmpKey = 0;
                        CProgressRewardCfg tmpValue = null;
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
                                        tmpValue = new CProgressRewardCfg(reader);
                                        reader.ReadMessageEnd();
                                    }
                                    break;
                                }
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Dictionary.Add throws ArgumentException on a duplicate key, so repeated
                        // row IDs abort the load.
                        tmpConfigs.Add(tmpKey, tmpValue);
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                case 26:
                {
                    // Group2Ids entries decode like rows, with the key in field 1 and a nested
                    // CListInt32InnerMessage in field 2; an entry without a value stores null.
                    if(reader.ReadMessageStart())
                    {
                        int tmpKey = 0;
                        CListInt32InnerMessage tmpValue = null;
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
                                        tmpValue = new CListInt32InnerMessage(reader);
                                        reader.ReadMessageEnd();
                                    }
                                    break;
                                }
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // A repeated Group2Ids key also throws, so each key may appear only once
                        // in the data.
                        tmpGroup2Ids.Add(tmpKey, tmpValue);
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                default:
                    // Unknown fields are skipped, so extra sections do not stop decoding.
                    reader.SkipLastField();
                    break;
            }
        }
        Configs = tmpConfigs;
        Group2Ids = tmpGroup2Ids;
    }

    /// <summary>
    /// Built on first access and cached until Reload.
    /// </summary>
    public static CProgressReward Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

    /// <summary>通过主键获得CProgressReward的行配置</summary>
    public static CProgressRewardCfg I(int typeID)
    {
        // Returns null for an ID that is not in Configs.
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
        // Replaces the cached table; earlier references keep the old maps.
        sInstance = CreateInstance(AssetPath);
    }
}
