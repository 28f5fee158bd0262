/*
 * Response to an active-skill request carrying errCode and an optional ActiveSkillData; Encode and
 * Decode follow the same tag rules as the other messages.
 */
using MongoDB.Bson.Serialization.Attributes;
using UnityEngine;

namespace alteria
{
  public class UseActiveSkillAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }

    public global::alteria.ActiveSkillData skillData { get; set; }
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != default(int))
      {
        // errCode is field 1004 (8032 = 1004 << 3 | 0) and is omitted when 0, so a success
        // response may carry only skillData.
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }

      if (skillData != null)
      {
        // Tag 10 puts skillData at field 1, length-delimited.
        writer.WriteTag(10);
        writer.WriteMessage((msrw) =>
        {
          if (skillData != null)
          {
            skillData.Encode(msrw);
          }
        });
      }

    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = default(int);
      // skillData starts null and stays null when no tag 10 arrives, so check it before use.
      this.skillData = default(global::alteria.ActiveSkillData);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          case 10:
            this.skillData = new alteria.ActiveSkillData();
            reader.ReadMessage((msgr) =>
            { this.skillData.Decode(msgr); });
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }

    }

    public void Reset()
    {
      this.errCode = default(int);
      this.skillData = default(global::alteria.ActiveSkillData);
    }
  }
}
