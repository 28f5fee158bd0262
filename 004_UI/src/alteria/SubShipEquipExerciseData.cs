/*
 * Holds a config id, finished and total counts, and a string, and converts them to and from
 * protobuf wire format. The three ints are varint fields 1 to 3, and the string is
 * length-delimited field 4. Each is written only when non-zero or non-empty. Decode and Reset put
 * them back to 0 and an empty string.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
public sealed class SubShipEquipExerciseData : GARBEZO.Google.Protobuf.IMessage
{
    /// <summary>
    /// 配置表ID
    /// </summary>
    public int cfgId { get; set; }

    /// <summary>
    /// 完成数量
    /// </summary>
    public int finishNum { get; set; }

    /// <summary>
    /// 总数
    /// </summary>
    public int totalNum { get; set; }

    /// <summary>
    /// 点数回溯信息
    /// </summary>
    public string replayInfos { get; set; } = "";
    
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
        if (cfgId != default)
        {
            writer.WriteTag(8);
            writer.WriteInt32(cfgId);
        }
        if (finishNum != default)
        {
            writer.WriteTag(16);
            writer.WriteInt32(finishNum);
        }
        if (totalNum != default)
        {
            writer.WriteTag(24);
            writer.WriteInt32(totalNum);
        }
        // Null and empty strings are both skipped, and Decode sets the member to an empty string
        // first, so either one decodes as empty. Tag 34 = (4 << 3) | 2.
        if (!String.IsNullOrEmpty(replayInfos))
        {
            writer.WriteTag(34);
            writer.WriteString(replayInfos);
        }
    }
    
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
        cfgId = default;
        finishNum = default;
        totalNum = default;
        // Starting from an empty string means a stream without tag 34 leaves replayInfos empty,
        // not null.
        replayInfos = "";
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 8:
                    cfgId = reader.ReadInt32();
                    break;
                case 16:
                    finishNum = reader.ReadInt32();
                    break;
                case 24:
                    totalNum = reader.ReadInt32();
                    break;
                case 34:
                    replayInfos = reader.ReadString();
                    break;
                default:
                    // Unrecognized tags are skipped, and decoding continues with the next one.
                    reader.SkipLastField();
                    break;
            }
        }
    }
    
    public void Reset()
    {
        cfgId = default;
        finishNum = default;
        totalNum = default;
        replayInfos = "";
    }
}
} // namespace alteria 
