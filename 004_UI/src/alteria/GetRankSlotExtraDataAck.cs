/*
 * Holds a reply that carries one rank slot's extra data, and converts it to and from the protobuf
 * wire format. Encode writes only fields that are not at their default. Decode first resets every
 * property and then fills in whatever tags arrive. Reset puts the instance back into that same
 * all-default state, so one object can be reused across messages.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{

public sealed class GetRankSlotExtraDataAck : IResponse
{
    public int errCode {
        get; 
        set; 
    }

    public RankKey key {
        get; 
        set; 
    }

    public long id {
        get; 
        set; 
    }

    public RankSlotItemExtraData extraData {
        get; 
        set; 
    }

    public int reqServerID {
        get; 
        set; 
    }

    /// <summary>
    /// A tag is (field number &lt;&lt; 3) | wire type. 8032 is field 1004 as a varint, 10 is field
    /// 1 length-delimited, 16 is field 2 varint, 26 is field 3 length-delimited and 32 is field 4
    /// varint. Zero values and null messages are not written, so a receiver cannot tell them apart
    /// from absent fields.
    /// </summary>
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
		if (id != default(long)) {
			writer.WriteTag(16);
			writer.WriteInt64(id);
		}
		if (extraData != null) {
			writer.WriteTag(26);
			writer.WriteMessageStart();
			if (extraData != null) {
				extraData.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
		if (reqServerID != default(int)) {
			writer.WriteTag(32);
			writer.WriteInt32(reqServerID);
		}
    }

    /// <summary>
    /// Resetting first stops values from a previously decoded message carrying over when the new
    /// stream omits a field. The loop ends when ReadTag returns 0, and any unrecognised tag is
    /// skipped rather than failing the decode.
    /// </summary>
    public void Decode(CodedInputStream reader) {
		errCode = default(int);
		key = default(RankKey);
		id = default(long);
		extraData = default(RankSlotItemExtraData);
		reqServerID = default(int);
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        switch (tag) {
            default:
                reader.SkipLastField();
                break;
            case 8032: {
                errCode = reader.ReadInt32();
                break;
            }
            case 10: {
                // The nested object is assigned before ReadMessageStart is checked, so key ends up
                // as an empty RankKey, not null, even when that call returns false.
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
            case 26: {
                extraData = new RankSlotItemExtraData();
				if (reader.ReadMessageStart()) {
					extraData.Decode(reader);
					reader.ReadMessageEnd(false);
				}
                break;
            }
            case 32: {
                reqServerID = reader.ReadInt32();
                break;
            }
        }
    }

    
    public void Reset() {
        errCode = default(int);
	    key = default(RankKey);
	    id = default(long);
	    extraData = default(RankSlotItemExtraData);
	    reqServerID = default(int);
    }
}
}
