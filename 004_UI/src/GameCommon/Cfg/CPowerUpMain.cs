/*
 * Decodes the power-up main screen table into a read-only map from int ID to CPowerUpMainCfg rows
 * and serves it through a lazily loaded static instance. Only field 1, the row count, and field 2,
 * repeated entries of a key plus a nested row, are read; anything else is skipped. I, Count and
 * ContainsKey load the table on first use, and Reload replaces it.
 */
namespace GameCommon.Cfg;

using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using DynamicObject = System.Object;
// ReSharper disable All

/// <summary>战力提升主界面内容配置表</summary>
public sealed class CPowerUpMain : ConfigBase<CPowerUpMain, CPowerUpMainCfg, int>, IConfig<CPowerUpMainCfg, int>, ICfgProtoBase
{
    public const string AssetPath = "Assets/Res/Config/ProtoGen/PowerUpMain.bytes";
    public const string FileName = "PowerUpMain.bytes";
    /// <summary>
    /// Cached table; null until the first Instance access or Reload.
    /// </summary>
    private static CPowerUpMain sInstance;
    /// <summary>配置数目</summary>
    public int CfgCount { get; }
    /// <summary>配置</summary>
    public IReadOnlyDictionary<int, CPowerUpMainCfg> Configs { get; }

    public CPowerUpMain(CodedInputStream reader)
    {
        CfgCount = 0;
        var tmpConfigs = new Dictionary<int, CPowerUpMainCfg>();
        while (reader.ReadTag() is var __tag__ && __tag__ != 0)
        {
            switch(__tag__)
            {
                case 8:
                {
                    CfgCount = reader.ReadInt32();
                    // The dictionary is pre-sized only while no rows have been added, so rows
                    // decoded before the count are not lost.
                    if(CfgCount > 0 && tmpConfigs.Count == 0)
                        tmpConfigs = new Dictionary<int, CPowerUpMainCfg>(CfgCount);
                    break;
                }
                case 18:
                {
                    if(reader.ReadMessageStart())
                    {
                        // An entry without field 1 is stored under key 0, and one without field 2
                        // stores a null row.
                        int tmpKey = 0;
                        CPowerUpMainCfg tmpValue = null;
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
                                        tmpValue = new CPowerUpMainCfg(reader);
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
                        // IDs abort the load.
                        tmpConfigs.Add(tmpKey, tmpValue);
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                default:
                    // Unknown fields are skipped, so newer data files still load.
                    reader.SkipLastField();
                    break;
            }
        }
        Configs = tmpConfigs;
    }

    /// <summary>
    /// Built on first access and cached until Reload.
    /// </summary>
    public static CPowerUpMain Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

    /// <summary>通过主键获得CPowerUpMain的行配置</summary>
    public static CPowerUpMainCfg I(int typeID)
    {
        // Returns null for an ID that is not in the table.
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
        // Builds a fresh table; callers holding the previous instance keep its data.
        sInstance = CreateInstance(AssetPath);
    }
}
