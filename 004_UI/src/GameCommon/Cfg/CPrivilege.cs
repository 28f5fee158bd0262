/*
 * Decodes the privilege table into a read-only map from int ID to CPrivilegeCfg rows and exposes
 * it through a lazily built static instance. Field 1 gives the row count used to pre-size the map,
 * and field 2 repeats entries of a key plus a nested row; other fields are skipped. I, Count and
 * ContainsKey go through Instance, and Reload rebuilds the table from the same asset.
 */
namespace GameCommon.Cfg;

using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using DynamicObject = System.Object;
// ReSharper disable All

/// <summary>特权配置表</summary>
public sealed class CPrivilege : ConfigBase<CPrivilege, CPrivilegeCfg, int>, IConfig<CPrivilegeCfg, int>, ICfgProtoBase
{
    public const string AssetPath = "Assets/Res/Config/ProtoGen/Privilege.bytes";
    public const string FileName = "Privilege.bytes";
    /// <summary>
    /// Cached table; null until the first Instance access or Reload.
    /// </summary>
    private static CPrivilege sInstance;
    /// <summary>配置数目</summary>
    public int CfgCount { get; }
    /// <summary>配置</summary>
    public IReadOnlyDictionary<int, CPrivilegeCfg> Configs { get; }

    public CPrivilege(CodedInputStream reader)
    {
        CfgCount = 0;
        var tmpConfigs = new Dictionary<int, CPrivilegeCfg>();
        while (reader.ReadTag() is var __tag__ && __tag__ != 0)
        {
            switch(__tag__)
            {
                case 8:
                {
                    CfgCount = reader.ReadInt32();
                    // The dictionary is pre-sized only before any row is added, so a count that
                    // arrives late does not discard rows.
                    if(CfgCount > 0 && tmpConfigs.Count == 0)
                        tmpConfigs = new Dictionary<int, CPrivilegeCfg>(CfgCount);
                    break;
                }
                case 18:
                {
                    if(reader.ReadMessageStart())
                    {
                        // A missing key becomes 0 and a missing row becomes null in the stored
                        // entry.
                        int tmpKey = 0;
                        CPrivilegeCfg tmpValue = null;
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
                                        tmpValue = new CPrivilegeCfg(reader);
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
                        // privilege IDs stop the load.
                        tmpConfigs.Add(tmpKey, tmpValue);
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                default:
                    // Unknown fields are skipped, so extra data does not break decoding.
                    reader.SkipLastField();
                    break;
            }
        }
        Configs = tmpConfigs;
    }

    /// <summary>
    /// Loads on first access and keeps the table until Reload.
    /// </summary>
    public static CPrivilege Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

    /// <summary>通过主键获得CPrivilege的行配置</summary>
    public static CPrivilegeCfg I(int typeID)
    {
        // Returns null when the ID is not present.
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
        // Swaps in a newly built table; references to the old one keep the old rows.
        sInstance = CreateInstance(AssetPath);
    }
}
