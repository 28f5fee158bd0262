/*
 * Holds one row of the privilege table. The constructor reads ID, PrivilegeType, DKDisplayKey, a
 * packed EffectParam list, DurationType and a 64-bit Duration from a nested protobuf message. The
 * two text properties are looked up on demand from keys built from ID.
 */
namespace GameCommon.Cfg;

using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using DynamicObject = System.Object;
// ReSharper disable All

/// <summary>特权配置表行配置类</summary>
public sealed class CPrivilegeCfg : ICfgProtoBase
{
    /// <summary>
    /// Cache for PrivilegeName2, filled on first read from the key "TXT_Privilege_PrivilegeName2_"
    /// plus ID; for example, ID 3 gives "TXT_Privilege_PrivilegeName2_3". A null result from the
    /// helper leaves it unset, so the lookup repeats.
    /// </summary>
    private string mPrivilegeName2;
    /// <summary>
    /// Works the same way for PrivilegeUnlockDesc, using the key
    /// "TXT_Privilege_PrivilegeUnlockDesc_" plus ID.
    /// </summary>
    private string mPrivilegeUnlockDesc;
    /// <summary>ID</summary>
    public int ID { get; }
    /// <summary>特权type(EPrivilegeType)</summary>
    public int PrivilegeType { get; }
    /// <summary>显示的特权字段KEY，对应TXT文件里面的名字，默认为无</summary>
    [GARBEZO.Google.Protobuf.ClientOnlyAttribute]
    public string DKDisplayKey { get; }
    /// <summary>效果参数</summary>
    public IReadOnlyList<int> EffectParam { get; }
    /// <summary>持续状态0永久 1限时 (EPrivilegeDurationType)</summary>
    public int DurationType { get; }
    /// <summary>持续时间S</summary>
    public long Duration { get; }
    
    /// <summary>PrivilegeName2</summary>
    public string PrivilegeName2 { get { return mPrivilegeName2 ?? (mPrivilegeName2 = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Privilege_PrivilegeName2_{ID}"))); } }
    /// <summary>PrivilegeUnlockDesc</summary>
    public string PrivilegeUnlockDesc { get { return mPrivilegeUnlockDesc ?? (mPrivilegeUnlockDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Privilege_PrivilegeUnlockDesc_{ID}"))); } }

    public CPrivilegeCfg(CodedInputStream reader)
    {
        // DKDisplayKey starts non-null, so a row without field 5 still yields a usable string.
        DKDisplayKey = "";
        ID = 0;
        PrivilegeType = 0;
        DKDisplayKey = "";
        // EffectParam values gather in a pooled list that is disposed when the constructor ends,
        // so they are copied out at the end.
        using var __tmpList0 = ListPool<int>.Get(out var tmpEffectParam);
        DurationType = 0;
        Duration = 0L;
        while (reader.ReadTag() is var __tag__ && __tag__ != 0)
        {
            switch(__tag__)
            {
                case 8:
                {
                    ID = reader.ReadInt32();
                    break;
                }
                case 16:
                {
                    PrivilegeType = reader.ReadInt32();
                    break;
                }
                // Tag 42 is field 5, a length-delimited string, and it is interned so rows with
                // the same key share one string instance. Fields 3 and 4 have no case and are
                // skipped.
                case 42:
                {
                    DKDisplayKey = string.Intern(reader.ReadString());
                    break;
                }
                case 50:
                {
                    // Tag 50 is field 6, a packed list read until ReachedLimit, keeping file
                    // order.
                    if(reader.ReadMessageStart())
                    {
                        while(!reader.ReachedLimit)
                        {
                            var tmpKey = reader.ReadInt32();
                            tmpEffectParam.Add(tmpKey);
                        }
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                case 56:
                {
                    DurationType = reader.ReadInt32();
                    break;
                }
                case 64:
                {
                    // Tag 64 (field 8) is read as a 64-bit varint, so Duration can exceed the int
                    // range.
                    Duration = reader.ReadInt64();
                    break;
                }
                default:
                    reader.SkipLastField();
                    break;
            }
        }
        // ToArray copies the values so EffectParam does not refer to the pooled list.
        EffectParam = tmpEffectParam.ToArray();
    }
}
