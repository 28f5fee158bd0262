/*
 * Holds one row of the power-up main screen table. The constructor reads ID, ItemObtainID,
 * IsHideGrade, FunctionUnlockID and a packed ShowType list from a nested protobuf message. Name is
 * looked up on demand from a text key built from ID.
 */
namespace GameCommon.Cfg;

using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using DynamicObject = System.Object;
// ReSharper disable All

/// <summary>战力提升主界面内容配置表行配置类</summary>
public sealed class CPowerUpMainCfg : ICfgProtoBase
{
    /// <summary>
    /// Cache for Name, filled on first read from the helper's result for the key
    /// "TXT_PowerUpMain_Name_" plus ID; for example, ID 12 gives "TXT_PowerUpMain_Name_12". If the
    /// helper returns null, the lookup repeats on each read.
    /// </summary>
    private string mName;
    /// <summary>ID</summary>
    public int ID { get; }
    /// <summary>ItemObtainID</summary>
    public int ItemObtainID { get; }
    /// <summary>IsHideGrade</summary>
    public bool IsHideGrade { get; }
    /// <summary>FunctionUnlockID</summary>
    public int FunctionUnlockID { get; }
    /// <summary>ShowType</summary>
    public IReadOnlyList<int> ShowType { get; }
    
    /// <summary>Name</summary>
    public string Name { get { return mName ?? (mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_PowerUpMain_Name_{ID}"))); } }

    public CPowerUpMainCfg(CodedInputStream reader)
    {
        ID = 0;
        ItemObtainID = 0;
        IsHideGrade = false;
        FunctionUnlockID = 0;
        // The pooled list collects ShowType values and is disposed when the constructor ends, so
        // its contents are copied out first.
        using var __tmpList0 = ListPool<int>.Get(out var tmpShowType);
        while (reader.ReadTag() is var __tag__ && __tag__ != 0)
        {
            switch(__tag__)
            {
                case 8:
                {
                    ID = reader.ReadInt32();
                    break;
                }
                // Tag 24 is field 3. Field 2 (tag 16) has no case and falls through to the default
                // skip.
                case 24:
                {
                    ItemObtainID = reader.ReadInt32();
                    break;
                }
                case 32:
                {
                    // Tag 32 is field 4, read as a bool, so an absent field leaves IsHideGrade
                    // false.
                    IsHideGrade = reader.ReadBool();
                    break;
                }
                case 40:
                {
                    FunctionUnlockID = reader.ReadInt32();
                    break;
                }
                case 50:
                {
                    // Tag 50 is field 6, a packed list whose varints are read until ReachedLimit
                    // and kept in file order.
                    if(reader.ReadMessageStart())
                    {
                        while(!reader.ReachedLimit)
                        {
                            var tmpKey = reader.ReadInt32();
                            tmpShowType.Add(tmpKey);
                        }
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                default:
                    reader.SkipLastField();
                    break;
            }
        }
        // ToArray copies the values so ShowType does not refer to the pooled list.
        ShowType = tmpShowType.ToArray();
    }
}
