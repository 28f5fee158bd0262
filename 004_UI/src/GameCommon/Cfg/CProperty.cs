namespace GameCommon.Cfg;

using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using DynamicObject = System.Object;
// ReSharper disable All

/// <summary>预设值表</summary>
public sealed class CProperty : ConfigBase<CProperty, CPropertyCfg, long>, IConfig<CPropertyCfg, long>, ICfgProtoBase
{
    public const string AssetPath = "Assets/Res/Config/ProtoGen/Property.bytes";
    public const string FileName = "Property.bytes";
    /// <summary>
    /// Cached table; null until the first Instance access or Reload.
    /// </summary>
    private static CProperty sInstance;
    /// <summary>配置数目</summary>
    public int CfgCount { get; }
    /// <summary>配置</summary>
    public IReadOnlyDictionary<long, CPropertyCfg> Configs { get; }

    public CProperty(CodedInputStream reader)
    {
        CfgCount = 0;
        var tmpConfigs = new Dictionary<long, CPropertyCfg>();
        while (reader.ReadTag() is var __tag__ && __tag__ != 0)
        {
            switch(__tag__)
            {
                case 8:
                {
                    CfgCount = reader.ReadInt32();
                    // The dictionary is pre-sized only before any row is added, so a late count
                    // does not drop decoded rows.
                    if(CfgCount > 0 && tmpConfigs.Count == 0)
                        tmpConfigs = new Dictionary<long, CPropertyCfg>(CfgCount);
                    break;
                }
                case 18:
                {
                    if(reader.ReadMessageStart())
                    {
                        // The key is a long read as a 64-bit varint, matching the long ID of
                        // CPropertyCfg; an entry without field 1 is stored under 0.
                        long tmpKey = 0L;
                        CPropertyCfg tmpValue = null;
                        while (reader.ReadTag() is var __tag__1 && __tag__1 != 0)
                        {
                            switch(__tag__1)
                            {
                                case 8:
                                {
                                    tmpKey = reader.ReadInt64();
                                    break;
                                }
                                case 18:
                                {
                                    if(reader.ReadMessageStart())
                                    {
                                        tmpValue = new CPropertyCfg(reader);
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
                        // property IDs stop the load.
                        tmpConfigs.Add(tmpKey, tmpValue);
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                default:
                    // Unknown fields are skipped, so newer data files still decode.
                    reader.SkipLastField();
                    break;
            }
        }
        Configs = tmpConfigs;
    }

    /// <summary>
    /// Loads on first access and keeps the table until Reload.
    /// </summary>
    public static CProperty Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

    /// <summary>通过主键获得CProperty的行配置</summary>
    public static CPropertyCfg I(long typeID)
    {
        // Returns null when the ID is not present.
        if(!Instance.Configs.TryGetValue(typeID, out var rCfg))
            return null;
        return rCfg;
    }

    /// <summary><c>Configs</c>的数量.</summary>
    public static int Count => Instance.Configs.Count;

    /// <summary>如果表罕<c>Configs</c>包含具有指定键的元素, 则为<c>true</c>; 否则为<c>false</c>.</summary>
    public static bool ContainsKey(long typeID)
    {
        return Instance.Configs.ContainsKey(typeID);
    }

    public static void Reload()
    {
        // Swaps in a new table; references to the old instance keep the old rows.
        sInstance = CreateInstance(AssetPath);
    }
}
