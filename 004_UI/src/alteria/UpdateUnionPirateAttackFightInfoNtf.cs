/*
 * Notification wrapping one BattleFightInfo as length-delimited field 1; a null attackFightInfo
 * encodes to an empty message and decodes back to null.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace alteria
{
  public class UpdateUnionPirateAttackFightInfoNtf : global::GARBEZO.Google.Protobuf.IMessage
  {
    public alteria.BattleFightInfo attackFightInfo { get; set; }

    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (attackFightInfo != null)
      {
        writer.WriteTag(10);
        // WriteMessage takes a callback that writes the nested fields as the body of the tag-10
        // field.
        writer.WriteMessage((msrw) =>
        {
          if (attackFightInfo != null)
          {
            attackFightInfo.Encode(msrw);
          }
        });
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.attackFightInfo = default(alteria.BattleFightInfo);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 10:
            // A fresh instance for each tag 10 means a repeated field replaces the earlier value
            // instead of merging with it.
            this.attackFightInfo = new alteria.BattleFightInfo();
            reader.ReadMessage((msgr) =>
            { this.attackFightInfo.Decode(msgr); });
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }

    }

    public void Reset()
    {
      this.attackFightInfo = default(alteria.BattleFightInfo);
    }
  }
}
