/*
 * Reply holding a rank key, a total count, a list of slot entries, the caller's own slot, a
 * history first-place entry with its extra data, begin and end values, and an updateSelf flag.
 * Encode writes scalars and single messages only when they are set, and writes every list element
 * as its own record. Decode clears the list and resets every other property before reading tags in
 * any order, and Reset leaves the same state. The list is created with the object and only
 * cleared, so references to it stay valid across Decode and Reset.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{

public sealed class PullRankListAck : IResponse
{
    public int errCode {
        get; 
        set; 
    }

    public RankKey key {
        get; 
        set; 
    }

    public int totalNum {
        get; 
        set; 
    }
    public System.Collections.Generic.List<RankSlotItemData> totalRanklist { get; private set; } = new System.Collections.Generic.List<RankSlotItemData>();
    public RankSlotItemData selfRankSlotItemData {
        get; 
        set; 
    }

    public int begin {
        get; 
        set; 
    }

    public int end {
        get; 
        set; 
    }

    public RankSlotItemData historyTop1 {
        get; 
        set; 
    }

    public RankSlotItemExtraData historyTop1ExtraData {
        get; 
        set; 
    }

    public int reqServerID {
        get; 
        set; 
    }

    public bool updateSelf {
        get; 
        set; 
    }

    /// <summary>
    /// The wire type is tag &amp; 7. Tags 10, 26, 34, 58 and 66 end in type 2 (length-delimited),
    /// and 16, 40, 48, 72 and 80 in type 0 (varint). They map to fields 1 to 10 in order, after
    /// errCode's field 1004.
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
		// totalNum is sent separately from the list, and nothing here ties it to
		// totalRanklist.Count.
		if (totalNum != default(int)) {
			writer.WriteTag(16);
			writer.WriteInt32(totalNum);
		}
		// Items are written in index order and Decode appends them in the order read, so list
		// order survives a round trip.
		foreach (var _item in totalRanklist) {
			writer.WriteTag(26);
			writer.WriteMessageStart();
			if (_item != null) {
				_item.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
		if (selfRankSlotItemData != null) {
			writer.WriteTag(34);
			writer.WriteMessageStart();
			if (selfRankSlotItemData != null) {
				selfRankSlotItemData.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
		// A begin or end of 0 is not written and decodes as 0, so a range starting at 0 looks the
		// same on the wire as one with no begin at all.
		if (begin != default(int)) {
			writer.WriteTag(40);
			writer.WriteInt32(begin);
		}
		if (end != default(int)) {
			writer.WriteTag(48);
			writer.WriteInt32(end);
		}
		if (historyTop1 != null) {
			writer.WriteTag(58);
			writer.WriteMessageStart();
			if (historyTop1 != null) {
				historyTop1.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
		if (historyTop1ExtraData != null) {
			writer.WriteTag(66);
			writer.WriteMessageStart();
			if (historyTop1ExtraData != null) {
				historyTop1ExtraData.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
		if (reqServerID != default(int)) {
			writer.WriteTag(72);
			writer.WriteInt32(reqServerID);
		}
		// Only true is written (tag 80, field 10 as a varint); false is the default and is left
		// out.
		if (updateSelf != default(bool)) {
			writer.WriteTag(80);
			writer.WriteBool(updateSelf);
		}
    }

    public void Decode(CodedInputStream reader) {
		errCode = default(int);
		key = default(RankKey);
		totalNum = default(int);
		totalRanklist.Clear();
		selfRankSlotItemData = default(RankSlotItemData);
		begin = default(int);
		end = default(int);
		historyTop1 = default(RankSlotItemData);
		historyTop1ExtraData = default(RankSlotItemExtraData);
		reqServerID = default(int);
		updateSelf = default(bool);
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
                key = new RankKey();
				if (reader.ReadMessageStart()) {
					key.Decode(reader);
					reader.ReadMessageEnd(false);
				}
                break;
            }
            case 16: {
                totalNum = reader.ReadInt32();
                break;
            }
            // Each tag 26 record appends one entry, so repeated records arriving in separate runs
            // still end up in one list in arrival order.
            case 26: {
                RankSlotItemData item = null;
                item = new RankSlotItemData();
				if (reader.ReadMessageStart()) {
					item.Decode(reader);
					reader.ReadMessageEnd(false);
				}
                totalRanklist.Add(item);
                break;
            }
            case 34: {
                // The object is assigned before ReadMessageStart is checked, so after tag 34
                // selfRankSlotItemData is non-null even when that call returns false.
                selfRankSlotItemData = new RankSlotItemData();
				if (reader.ReadMessageStart()) {
					selfRankSlotItemData.Decode(reader);
					reader.ReadMessageEnd(false);
				}
                break;
            }
            case 40: {
                begin = reader.ReadInt32();
                break;
            }
            case 48: {
                end = reader.ReadInt32();
                break;
            }
            case 58: {
                historyTop1 = new RankSlotItemData();
				if (reader.ReadMessageStart()) {
					historyTop1.Decode(reader);
					reader.ReadMessageEnd(false);
				}
                break;
            }
            case 66: {
                historyTop1ExtraData = new RankSlotItemExtraData();
				if (reader.ReadMessageStart()) {
					historyTop1ExtraData.Decode(reader);
					reader.ReadMessageEnd(false);
				}
                break;
            }
            case 72: {
                reqServerID = reader.ReadInt32();
                break;
            }
            case 80: {
                updateSelf = reader.ReadBool();
                break;
            }
        }
    }

    
    public void Reset() {
        errCode = default(int);
	    key = default(RankKey);
	    totalNum = default(int);
        totalRanklist.Clear();
	    selfRankSlotItemData = default(RankSlotItemData);
	    begin = default(int);
	    end = default(int);
	    historyTop1 = default(RankSlotItemData);
	    historyTop1ExtraData = default(RankSlotItemExtraData);
	    reqServerID = default(int);
	    updateSelf = default(bool);
    }
}
}
