/*
 * Request for the top entries of several ranks at once, holding a list of rank keys plus a sea
 * area and a requesting server id, with protobuf encode and decode. Each key travels as a separate
 * length-delimited record under tag 10. Decode clears the list first and then appends the keys
 * back in stream order.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{

/// <summary>
/// Links this request to GetRankTop1Ack only through the name string.
/// </summary>
[ResponseType("GetRankTop1Ack")]
public sealed class GetRankTop1Req : IRequest
{
    public System.Collections.Generic.List<RankKey> rankKeys { get; private set; } = new System.Collections.Generic.List<RankKey>();
    public SeaAreaFlag seaArea {
        get; 
        set; 
    }

    public int reqServerID {
        get; 
        set; 
    }

    public void Encode(CodedOutputStream writer) {
		foreach (var _item in rankKeys) {
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if (_item != null) {
				_item.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
		// Here the sea area is field 2 as a varint (tag 16), whereas in GetRankSlotExtraDataReq it
		// is field 3. Tag numbers are specific to each message and cannot be copied between them.
		if (seaArea != SeaAreaFlag.None) {
			writer.WriteTag(16);
			writer.WriteEnum((int)seaArea);
		}
		if (reqServerID != default(int)) {
			writer.WriteTag(24);
			writer.WriteInt32(reqServerID);
		}
    }

    public void Decode(CodedInputStream reader) {
		rankKeys.Clear();
		seaArea = default(SeaAreaFlag);
		reqServerID = default(int);
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        switch (tag) {
            default:
                reader.SkipLastField();
                break;
            case 10: {
                RankKey item = null;
                item = new RankKey();
				if (reader.ReadMessageStart()) {
					item.Decode(reader);
					reader.ReadMessageEnd(false);
				}
                rankKeys.Add(item);
                break;
            }
            case 16: {
                seaArea = (SeaAreaFlag)reader.ReadEnum();
                break;
            }
            case 24: {
                reqServerID = reader.ReadInt32();
                break;
            }
        }
    }

    
    public void Reset() {
        rankKeys.Clear();
	    seaArea = default(SeaAreaFlag);
	    reqServerID = default(int);
    }
}
}
