/*
 * Request that names a rank key and an id whose slot extra data is wanted, plus a sea area and a
 * requesting server id, serialized to and from the protobuf wire format. Encode skips default
 * values, and Decode resets all four properties before reading tags in any order.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{

/// <summary>
/// The reply class is referred to only by this name string, which renaming GetRankSlotExtraDataAck
/// will not update.
/// </summary>
[ResponseType("GetRankSlotExtraDataAck")]
public sealed class GetRankSlotExtraDataReq : IRequest
{
    public RankKey key {
        get; 
        set; 
    }

    public long id {
        get; 
        set; 
    }

    public SeaAreaFlag seaArea {
        get; 
        set; 
    }

    public int reqServerID {
        get; 
        set; 
    }

    public void Encode(CodedOutputStream writer) {
		if (key != null) {
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if (key != null) {
				key.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
		if (id != default(long)) {
			writer.WriteTag(16);
			writer.WriteInt64(id);
		}
		// Only a value other than SeaAreaFlag.None is written, as its int value under tag 24
		// (field 3, varint). A None area sends nothing, and Decode then leaves seaArea at
		// default(SeaAreaFlag).
		if (seaArea != SeaAreaFlag.None) {
			writer.WriteTag(24);
			writer.WriteEnum((int)seaArea);
		}
		if (reqServerID != default(int)) {
			writer.WriteTag(32);
			writer.WriteInt32(reqServerID);
		}
    }

    public void Decode(CodedInputStream reader) {
		key = default(RankKey);
		id = default(long);
		seaArea = default(SeaAreaFlag);
		reqServerID = default(int);
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        switch (tag) {
            default:
                reader.SkipLastField();
                break;
            case 10: {
                key = new RankKey();
				if (reader.ReadMessageStart()) {
					key.Decode(reader);
					reader.ReadMessageEnd(false);
				}
                break;
            }
            case 16: {
                id = reader.ReadInt64();
                break;
            }
            case 24: {
                // The cast accepts any int from the stream, so a value with no named SeaAreaFlag
                // member is stored unchanged.
                seaArea = (SeaAreaFlag)reader.ReadEnum();
                break;
            }
            case 32: {
                reqServerID = reader.ReadInt32();
                break;
            }
        }
    }

    
    public void Reset() {
        key = default(RankKey);
	    id = default(long);
	    seaArea = default(SeaAreaFlag);
	    reqServerID = default(int);
    }
}
}
