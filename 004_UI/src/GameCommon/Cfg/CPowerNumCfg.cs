/*
 * Holds one row of the power-count table, decoded field by field from the nested protobuf message
 * that CPowerNum passes to its constructor. Varint fields 1 to 8 map in order to ID,
 * PowerProgressId, GroupId and Power1 through Power5. Any field absent from the row stays 0.
 */
namespace GameCommon.Cfg;

using System;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using DynamicObject = System.Object;
// ReSharper disable All

/// <summary>战力数量配置表行配置类</summary>
public sealed class CPowerNumCfg : ICfgProtoBase
{
    /// <summary>ID</summary>
    public int ID { get; }
    /// <summary>PowerProgressId</summary>
    public int PowerProgressId { get; }
    /// <summary>组ID</summary>
    public int GroupId { get; }
    /// <summary>Power1</summary>
    public int Power1 { get; }
    /// <summary>Power2</summary>
    public int Power2 { get; }
    /// <summary>Power3</summary>
    public int Power3 { get; }
    /// <summary>Power4</summary>
    public int Power4 { get; }
    /// <summary>Power5</summary>
    public int Power5 { get; }

    public CPowerNumCfg(CodedInputStream reader)
    {
        // Defaults are set first because the data may leave out any field, and an absent field
        // must read as 0.
        ID = 0;
        PowerProgressId = 0;
        GroupId = 0;
        Power1 = 0;
        Power2 = 0;
        Power3 = 0;
        Power4 = 0;
        Power5 = 0;
        // Tags step by 8 from 8 to 64, which is fields 1 to 8 with the varint wire type. The loop
        // ends when ReadTag returns 0, after which the caller calls ReadMessageEnd for this row.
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
                    PowerProgressId = reader.ReadInt32();
                    break;
                }
                case 24:
                {
                    GroupId = reader.ReadInt32();
                    break;
                }
                case 32:
                {
                    Power1 = reader.ReadInt32();
                    break;
                }
                case 40:
                {
                    Power2 = reader.ReadInt32();
                    break;
                }
                case 48:
                {
                    Power3 = reader.ReadInt32();
                    break;
                }
                case 56:
                {
                    Power4 = reader.ReadInt32();
                    break;
                }
                case 64:
                {
                    Power5 = reader.ReadInt32();
                    break;
                }
                default:
                    // Unrecognised fields are skipped, so a row with extra columns still decodes.
                    reader.SkipLastField();
                    break;
            }
        }
    }
}
