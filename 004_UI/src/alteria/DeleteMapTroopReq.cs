/*
 * Request carrying a list of map troop IDs to delete, paired with DeleteMapTroopAck; the list is
 * written and read as one length-delimited block of int64 values.
 */
using MongoDB.Bson.Serialization.Attributes;
using System.Collections.Generic;

namespace alteria
{
  [global::GARBEZO.Google.Protobuf.ResponseTypeAttribute("DeleteMapTroopAck")]
  public class DeleteMapTroopReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
  {
    public List<long> IDs { get; private set; } = new List<long>();
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // Tag 10 is field 1 with wire type 2, and it is written even when IDs is empty.
      writer.WriteTag(10);
      writer.WriteRepeated((listw) =>
      {
        foreach (var v in this.IDs)
        {
          listw.WriteInt64(v);
        }
      });

    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // The list is cleared once before the loop, so several tag-10 blocks in one message append
      // to the same list.
      this.IDs.Clear();
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 10:
            reader.ReadRepeated((listr) =>
            {
              var v = listr.ReadInt64();
              this.IDs.Add(v);
            });
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }

    }

    public void Reset()
    {
      this.IDs.Clear();
    }
  }
}
