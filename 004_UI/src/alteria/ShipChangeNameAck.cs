/*
 * Reply to a ship rename: error code, ship ID and name. Encode skips zero numbers and a null or
 * empty name. Decode resets name to an empty string before reading, so a reply without tag 18
 * yields "" rather than null.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  public sealed class ShipChangeNameAck : GARBEZO.Google.Protobuf.IResponse {
    
    public int errCode { get; set; }

    public int shipId { get; set; }

    public string name { get; set; } = System.String.Empty;

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (this.shipId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(shipId);
      }
      if (!string.IsNullOrEmpty(name)) {
        // Tag 18 is field 2 with length-delimited wire type (2 × 8 + 2), the wire type used for
        // the string.
        writer.WriteTag(18);
        writer.WriteString(name);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.errCode = 0;
      this.shipId = 0;
      this.name = "";
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            shipId = reader.ReadInt32();
            break;
          }
          case 18: {
            name = reader.ReadString();
            break;
          }
          case 8032: {
            // The error code may arrive before or after the other fields; the switch handles it in
            // any position.
            errCode = reader.ReadInt32();
            break;
          }
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset() {
      errCode = 0;
      shipId = 0;
      name = "";
    }
  }

}

#endregion Designer generated code
