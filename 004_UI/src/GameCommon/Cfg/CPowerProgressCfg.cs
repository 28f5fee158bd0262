/*
 * Holds one row of the power-progress table, which carries only an ID read from field 1 (tag 8);
 * every other field is skipped, and a row without field 1 keeps ID 0.
 */
namespace GameCommon.Cfg;

using System;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using DynamicObject = System.Object;
// ReSharper disable All

/// <summary>战力进度配置表行配置类</summary>
public sealed class CPowerProgressCfg : ICfgProtoBase
{
    /// <summary>ID</summary>
    public int ID { get; }

    public CPowerProgressCfg(CodedInputStream reader)
    {
        ID = 0;
        while (reader.ReadTag() is var __tag__ && __tag__ != 0)
        {
            switch(__tag__)
            {
                case 8:
                {
                    ID = reader.ReadInt32();
                    break;
                }
                default:
                    reader.SkipLastField();
                    break;
            }
        }
    }
}
