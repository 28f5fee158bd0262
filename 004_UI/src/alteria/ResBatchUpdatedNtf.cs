/*
 * Bundles any number of ResUpdatedNtf messages into one notification, each written as its own
 * length-delimited entry under tag 10 (field 1, wire type 2). Decode clears the list and appends
 * one element per entry in stream order; an empty list encodes to no bytes.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
  public sealed class ResBatchUpdatedNtf : global::GARBEZO.Google.Protobuf.IMessage
  {
    public List<ResUpdatedNtf> resUpdatedNtfList { get; private set; } = new List<ResUpdatedNtf>();

    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      foreach (var index0 in this.resUpdatedNtfList)
      {
        writer.WriteTag((int)10);
        writer.WriteMessageStart();
        // A null element is still written as an empty nested block, so on decode it comes back as
        // a default ResUpdatedNtf rather than null.
        if (index0 != null)
        {
          index0.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.resUpdatedNtfList.Clear();
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 10:
            {
              global::alteria.ResUpdatedNtf index0 = null;
              index0 = new global::alteria.ResUpdatedNtf();
              if (reader.ReadMessageStart())
              {
                index0.Decode(reader);
                reader.ReadMessageEnd();
              }
              this.resUpdatedNtfList.Add(index0);
            }
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
      this.resUpdatedNtfList.Clear();
    }
  }
}
