/*
 * Notification holding a list of ShipDetailData entries, each written as its own length-delimited
 * field 1 (tag 10). Decode clears the list and appends one entry per tag 10 in arrival order, so
 * the list is replaced rather than merged.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  public sealed class ShipDetailInfoNtf : GARBEZO.Google.Protobuf.IMessage {
    
    /// <summary>
    /// The setter is private, so callers fill or clear this list instead of replacing it.
    /// </summary>
    public scg::List<ShipDetailData> ships { get; private set; } = new scg::List<ShipDetailData>();

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      foreach (var item_0 in this.ships) {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        // A null entry still gets a start and end marker, and Decode reads it back as a default
        // ShipDetailData rather than null.
        if (item_0 != null) {
          item_0.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.ships.Clear();
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 10: {
            ShipDetailData value0 = null;
            value0 = new ShipDetailData();
            if (reader.ReadMessageStart()) {
              value0.Decode(reader);
              reader.ReadMessageEnd(false);
            }
            ships.Add(value0);
            break;
          }
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset() {
      ships.Clear();
    }
  }

}

#endregion Designer generated code
