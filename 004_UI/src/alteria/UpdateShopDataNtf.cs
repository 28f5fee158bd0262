/*
 * Notification carrying a single gold amount, goldFromeSales, as field 1 in the protobuf wire
 * format.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace alteria
{
  public class UpdateShopDataNtf : global::GARBEZO.Google.Protobuf.IMessage
  {
    public long goldFromeSales { get; set; }
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // A value of 0 writes nothing, so an empty message decodes to 0.
      if (goldFromeSales != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(goldFromeSales);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.goldFromeSales = default(long);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.goldFromeSales = reader.ReadInt64();
            break;
          default:
            // Other tags are skipped, leaving goldFromeSales at the 0 set before the loop.
            reader.SkipLastField();
            break;
        }
      }

    }

    public void Reset()
    {
      this.goldFromeSales = default(long);
    }
  }
}
