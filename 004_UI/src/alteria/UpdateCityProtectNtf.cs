/*
 * Notification of whether a city is in its protection stage and when that stage finishes, with the
 * same non-default Encode, reset-then-read Decode and Reset as the other messages.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace alteria
{
  public class UpdateCityProtectNtf : global::GARBEZO.Google.Protobuf.IMessage
  {
    public bool inProtectStage { get; set; }

    public long protectStageFinishTime { get; set; }

    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // false is never written, so the receiver gets false from the reset in Decode; tag 8 is
      // field 1, varint.
      if (inProtectStage != default(bool))
      {
        writer.WriteTag(8);
        writer.WriteBool(inProtectStage);
      }

      // A finish time of 0 is also omitted; tag 16 is field 2.
      if (protectStageFinishTime != default(long))
      {
        writer.WriteTag(16);
        writer.WriteInt64(protectStageFinishTime);
      }

    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.inProtectStage = default(bool);
      this.protectStageFinishTime = default(long);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.inProtectStage = reader.ReadBool();
            break;
          case 16:
            this.protectStageFinishTime = reader.ReadInt64();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }

    }

    public void Reset()
    {
      this.inProtectStage = default(bool);
      this.protectStageFinishTime = default(long);
    }
  }
}
