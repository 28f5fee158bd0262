/*
 * Holds one row of the progress-reward table, decoding ID, ProgressGroupID, FinishLevelNum and
 * RewardID from varint fields 1 to 4 (tags 8, 16, 24, 32) of a nested protobuf message.
 */
namespace GameCommon.Cfg;

using System;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using DynamicObject = System.Object;
// ReSharper disable All

/// <summary>进度奖励表行配置类</summary>
public sealed class CProgressRewardCfg : ICfgProtoBase
{
    /// <summary>ID</summary>
    public int ID { get; }
    /// <summary>PrograssGroup</summary>
    public int ProgressGroupID { get; }
    /// <summary>FinishLevelNum</summary>
    public int FinishLevelNum { get; }
    /// <summary>RewardID</summary>
    public int RewardID { get; }

    public CProgressRewardCfg(CodedInputStream reader)
    {
        // Zero defaults cover rows whose data leaves out a field, so, for example, a row with only
        // ID and RewardID has ProgressGroupID and FinishLevelNum equal to 0.
        ID = 0;
        ProgressGroupID = 0;
        FinishLevelNum = 0;
        RewardID = 0;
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
                    ProgressGroupID = reader.ReadInt32();
                    break;
                }
                case 24:
                {
                    FinishLevelNum = reader.ReadInt32();
                    break;
                }
                case 32:
                {
                    RewardID = reader.ReadInt32();
                    break;
                }
                default:
                    // Unknown fields are skipped, so a row with extra columns still decodes.
                    reader.SkipLastField();
                    break;
            }
        }
    }
}
