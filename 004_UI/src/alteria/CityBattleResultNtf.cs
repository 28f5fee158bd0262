/*
 * Protobuf-format message carrying a city battle's result type and an attacking unit summary.
 * Encode writes only fields that differ from their defaults, Decode rebuilds both fields from a
 * tag stream, and Reset returns both to their defaults.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace alteria
{
  public class CityBattleResultNtf : global::GARBEZO.Google.Protobuf.IMessage
  {
    public global::alteria.ResultType resultType { get; set; }

    public global::alteria.UnitSummary attack { get; set; }
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // The default enum value is not written, so the receiver's Decode leaves resultType at its
      // default; tag 8 is field 1, varint.
      if (resultType != default(alteria.ResultType))
      {
        writer.WriteTag(8);
        writer.WriteEnum((int)resultType);
      }

      if (attack != null)
      {
        writer.WriteTag(18);
        writer.WriteMessage((msrw) =>
        {
          if (attack != null)
          {
            attack.Encode(msrw);
          }
        });
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.resultType = default(alteria.ResultType);
      this.attack = default(alteria.UnitSummary);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.resultType = (ResultType)reader.ReadEnum();
            break;
          // Tag 18 is field 2, length-delimited; a fresh UnitSummary is created each time, so a
          // repeated field replaces the earlier one.
          case 18:
            this.attack = new alteria.UnitSummary();
            reader.ReadMessage((msgr) =>
            { this.attack.Decode(msgr); });
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }

    }

    public void Reset()
    {
      this.resultType = default(alteria.ResultType);
      this.attack = default(alteria.UnitSummary);
      
    }
  }
}
