/*
 * Request with no fields that asks for the server map; the attribute names GetServerMapDataAck as
 * its reply type.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  [global::GARBEZO.Google.Protobuf.ResponseType("GetServerMapDataAck")]
  public sealed class GetServerMapDataReq : GARBEZO.Google.Protobuf.IRequest {
    /// <summary>
    /// Writes nothing, so the encoded request body is empty.
    /// </summary>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          // Every tag is skipped because this request defines no fields.
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset() {
    }
  }

}

#endregion Designer generated code
