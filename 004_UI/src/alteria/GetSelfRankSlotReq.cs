/*
 * Request for the caller's own slot in a rank, sending the caller's id, score, server id, season
 * number, sea area and extra data along with the rank key. Encode writes each non-default property
 * under its tag, Decode resets all eight properties before reading, and Reset restores the same
 * defaults.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{

/// <summary>
/// The reply type GetSelfRankSlotAck is linked only by this string, so a rename of that class
/// leaves this attribute unchanged.
/// </summary>
[ResponseType("GetSelfRankSlotAck")]
public sealed class GetSelfRankSlotReq : IRequest
{
    public RankKey key {
        get; 
        set; 
    }

    public int seasonNum {
        get; 
        set; 
    }

    public long selfID {
        get; 
        set; 
    }

    public long selfScore {
        get; 
        set; 
    }

    public int selfServerID {
        get; 
        set; 
    }

    public SeaAreaFlag seaArea {
        get; 
        set; 
    }

    public RankSlotItemExtraData selfExtraData {
        get; 
        set; 
    }

    public int reqServerID {
        get; 
        set; 
    }

    /// <summary>
    /// The field numbers are not contiguous: the tags map to fields 1, 2, 5, 6, 7, 9, 10 and 11.
    /// For example, 40 = 5 &lt;&lt; 3 | 0 and 82 = 10 &lt;&lt; 3 | 2. Fields 3, 4 and 8 have no
    /// case in Decode, so incoming values for them fall to the default branch and are skipped.
    /// </summary>
    public void Encode(CodedOutputStream writer) {
		if (key != null) {
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if (key != null) {
				key.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
		if (seasonNum != default(int)) {
			writer.WriteTag(16);
			writer.WriteInt32(seasonNum);
		}
		// selfID and selfScore are omitted when 0 and decode as 0. Negative values are written as
		// int64 varints, which take ten bytes each.
		if (selfID != default(long)) {
			writer.WriteTag(40);
			writer.WriteInt64(selfID);
		}
		if (selfScore != default(long)) {
			writer.WriteTag(48);
			writer.WriteInt64(selfScore);
		}
		if (selfServerID != default(int)) {
			writer.WriteTag(56);
			writer.WriteInt32(selfServerID);
		}
		if (seaArea != SeaAreaFlag.None) {
			writer.WriteTag(72);
			writer.WriteEnum((int)seaArea);
		}
		if (selfExtraData != null) {
			writer.WriteTag(82);
			writer.WriteMessageStart();
			if (selfExtraData != null) {
				selfExtraData.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
		if (reqServerID != default(int)) {
			writer.WriteTag(88);
			writer.WriteInt32(reqServerID);
		}
    }

    public void Decode(CodedInputStream reader) {
		key = default(RankKey);
		seasonNum = default(int);
		selfID = default(long);
		selfScore = default(long);
		selfServerID = default(int);
		seaArea = default(SeaAreaFlag);
		selfExtraData = default(RankSlotItemExtraData);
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
                seasonNum = reader.ReadInt32();
                break;
            }
            case 40: {
                selfID = reader.ReadInt64();
                break;
            }
            case 48: {
                selfScore = reader.ReadInt64();
                break;
            }
            case 56: {
                selfServerID = reader.ReadInt32();
                break;
            }
            case 72: {
                seaArea = (SeaAreaFlag)reader.ReadEnum();
                break;
            }
            case 82: {
                // The object is created before ReadMessageStart is checked, so selfExtraData is
                // non-null after tag 82 even if that call returns false.
                selfExtraData = new RankSlotItemExtraData();
				if (reader.ReadMessageStart()) {
					selfExtraData.Decode(reader);
					reader.ReadMessageEnd(false);
				}
                break;
            }
            case 88: {
                reqServerID = reader.ReadInt32();
                break;
            }
        }
    }

    
    public void Reset() {
        key = default(RankKey);
	    seasonNum = default(int);
	    selfID = default(long);
	    selfScore = default(long);
	    selfServerID = default(int);
	    seaArea = default(SeaAreaFlag);
	    selfExtraData = default(RankSlotItemExtraData);
	    reqServerID = default(int);
    }
}
}
