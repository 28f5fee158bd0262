/*
 * Reply carrying the caller's own slot data for one rank key, plus an error code and a requesting
 * server id, in protobuf wire format. Encode writes errCode first under field 1004, then fields 1
 * to 3, each only when non-default. Decode resets all four properties and reads tags in any order,
 * and Reset clears the same four.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{

public sealed class GetSelfRankSlotAck : IResponse
{
    public int errCode {
        get; 
        set; 
    }

    public RankKey key {
        get; 
        set; 
    }

    public RankSlotItemData selfRankSlotItemData {
        get; 
        set; 
    }

    public int reqServerID {
        get; 
        set; 
    }

    public void Encode(CodedOutputStream writer) {
		if (errCode != default(int)) {
			writer.WriteTag(8032);
			writer.WriteInt32(errCode);
		}
		if (key != null) {
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if (key != null) {
				key.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
		// A null selfRankSlotItemData is not sent, so the receiver sees null. A non-null but empty
		// one is sent as an empty message and comes back as a new RankSlotItemData.
		if (selfRankSlotItemData != null) {
			writer.WriteTag(18);
			writer.WriteMessageStart();
			if (selfRankSlotItemData != null) {
				selfRankSlotItemData.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
		if (reqServerID != default(int)) {
			writer.WriteTag(24);
			writer.WriteInt32(reqServerID);
		}
    }

    public void Decode(CodedInputStream reader) {
		errCode = default(int);
		key = default(RankKey);
		selfRankSlotItemData = default(RankSlotItemData);
		reqServerID = default(int);
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        switch (tag) {
            default:
                reader.SkipLastField();
                break;
            // errCode uses tag 8032, which is field 1004 as a varint. A zero code is never written
            // and decodes as 0, so 0 is the one code that cannot be told apart from an absent
            // field.
            case 8032: {
                errCode = reader.ReadInt32();
                break;
            }
            case 10: {
                key = new RankKey();
				if (reader.ReadMessageStart()) {
					key.Decode(reader);
					reader.ReadMessageEnd(false);
				}
                break;
            }
            case 18: {
                selfRankSlotItemData = new RankSlotItemData();
				if (reader.ReadMessageStart()) {
					selfRankSlotItemData.Decode(reader);
					reader.ReadMessageEnd(false);
				}
                break;
            }
            case 24: {
                reqServerID = reader.ReadInt32();
                break;
            }
        }
    }

    
    public void Reset() {
        errCode = default(int);
	    key = default(RankKey);
	    selfRankSlotItemData = default(RankSlotItemData);
	    reqServerID = default(int);
    }
}
}
