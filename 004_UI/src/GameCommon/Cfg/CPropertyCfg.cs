/*
 * Holds one row of the property table. ID, ValType, InitVal, Priority, the LMinVal and LMaxVal
 * limits and two interned strings are decoded from a nested protobuf message. Name is looked up on
 * demand from a text key built from ID.
 */
namespace GameCommon.Cfg;

using System;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using DynamicObject = System.Object;
// ReSharper disable All

/// <summary>属性表行配置类</summary>
public sealed class CPropertyCfg : ICfgProtoBase
{
    /// <summary>
    /// Cache for Name, filled on first read from the key "TXT_Property_Name_" plus ID; for example,
    /// ID 1001 gives "TXT_Property_Name_1001". A null result from the helper means the lookup runs
    /// again on the next read.
    /// </summary>
    private string mName;
    /// <summary>属性ID</summary>
    public long ID { get; }
    /// <summary>值类型(EPropertyType)</summary>
    public int ValType { get; }
    /// <summary>初始值(ValType=0-int,1-long,2-float,3-string,4-bool,5-enum)</summary>
    public long InitVal { get; }
    /// <summary>优先级(越小越优先显示)</summary>
    [GARBEZO.Google.Protobuf.ClientOnlyAttribute]
    public int Priority { get; }
    /// <summary>最小限制值</summary>
    public long LMinVal { get; }
    /// <summary>最大限制值</summary>
    public long LMaxVal { get; }
    /// <summary>对应C#变量名(策划用于修改属性ID对应的含义)</summary>
    [GARBEZO.Google.Protobuf.ClientOnlyAttribute]
    public string ParamName { get; } = "";
    /// <summary>状态图标KEY</summary>
    [GARBEZO.Google.Protobuf.ClientOnlyAttribute]
    public string DKIcon { get; } = "";
    
    /// <summary>属性名</summary>
    public string Name { get { return mName ?? (mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Property_Name_{ID}"))); } }

    public CPropertyCfg(CodedInputStream reader)
    {
        ID = 0L;
        // The string fields start non-null, so rows that omit them still give usable strings.
        ParamName = "";
        ValType = 0;
        InitVal = 0L;
        DKIcon = "";
        Priority = 0;
        LMinVal = 0L;
        LMaxVal = 0L;
        // Tag 8 is field 1 (ID, 64-bit) and 26 is field 3, a string. 32 and 40 are fields 4 and 5,
        // 50 is field 6, a string, 56 is field 7, and 64 and 72 are fields 8 and 9. Field 2 has no
        // case and is skipped.
        while (reader.ReadTag() is var __tag__ && __tag__ != 0)
        {
            switch(__tag__)
            {
                case 8:
                {
                    ID = reader.ReadInt64();
                    break;
                }
                case 26:
                {
                    // Interned so rows with the same name share one string instance.
                    ParamName = string.Intern(reader.ReadString());
                    break;
                }
                case 32:
                {
                    ValType = reader.ReadInt32();
                    break;
                }
                case 40:
                {
                    // InitVal is stored as a raw long whatever ValType says; no conversion happens
                    // in this constructor.
                    InitVal = reader.ReadInt64();
                    break;
                }
                case 50:
                {
                    DKIcon = string.Intern(reader.ReadString());
                    break;
                }
                case 56:
                {
                    Priority = reader.ReadInt32();
                    break;
                }
                case 64:
                {
                    // LMinVal and LMaxVal are stored as read; the constructor does not compare
                    // them with each other or with InitVal.
                    LMinVal = reader.ReadInt64();
                    break;
                }
                case 72:
                {
                    LMaxVal = reader.ReadInt64();
                    break;
                }
                default:
                    reader.SkipLastField();
                    break;
            }
        }
    }
}
