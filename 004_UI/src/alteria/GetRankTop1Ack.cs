/*
 * Reply listing rank keys and, for each int key, the top slot data, carried in protobuf wire
 * format. Encode emits each list item and each dictionary entry as its own length-delimited
 * record. Decode clears both collections and rebuilds them from those records, and Reset clears
 * them the same way. Both collections are created with the object and are only emptied, never
 * replaced, so references to them stay valid.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{

public sealed class GetRankTop1Ack : IResponse
{
    public int errCode {
        get; 
        set; 
    }
    public System.Collections.Generic.List<RankKey> rankKeys { get; private set; } = new System.Collections.Generic.List<RankKey>();
    public System.Collections.Generic.Dictionary<int, RankSlotItemData> top1Ranklist { get; private set; } = new System.Collections.Generic.Dictionary<int, RankSlotItemData>();
    public int reqServerID {
        get; 
        set; 
    }

    public void Encode(CodedOutputStream writer) {
		if (errCode != default(int)) {
			writer.WriteTag(8032);
			writer.WriteInt32(errCode);
		}
		// Every list element is written, even a null one, which goes out as an empty message and
		// decodes back as a new RankKey rather than null.
		foreach (var _item in rankKeys) {
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if (_item != null) {
				_item.Encode(writer);
			}
			writer.WriteMessageEnd();
		}
		// Each dictionary entry becomes a field-2 record (tag 18) holding the key as sub-field 1
		// (tag 8) and the value as sub-field 2 (tag 18). A key of 0 or a null value is left out of
		// the record.
		foreach (var _kvp in top1Ranklist) {
			writer.WriteTag(18);
			writer.WriteMessageStart();
			if (_kvp.Key != default(int)) {
				writer.WriteTag(8);
				writer.WriteInt32(_kvp.Key);
			}
			if (_kvp.Value != null) {
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (_kvp.Value != null) {
					_kvp.Value.Encode(writer);
				}
				writer.WriteMessageEnd();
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
		rankKeys.Clear();
		top1Ranklist.Clear();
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
                RankKey item = null;
                item = new RankKey();
				if (reader.ReadMessageStart()) {
					item.Decode(reader);
					reader.ReadMessageEnd(false);
				}
                rankKeys.Add(item);
                break;
            }
            case 18: {
                if (reader.ReadMessageStart()) {
					// Missing sub-fields fall back to key 0 and value null, so a record with
					// neither still adds the pair (0, null).
					int key = default(int);
					RankSlotItemData value = null;
					uint subTag;
					while ((subTag = reader.ReadTag()) != 0)
					switch (subTag) {
						default:
							reader.SkipLastField();
							break;
						case 8: {
							key = reader.ReadInt32();
							break;
						}
						case 18: {
							value = new RankSlotItemData();
							if (reader.ReadMessageStart()) {
								value.Decode(reader);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					}
					// Dictionary.Add throws when the key is already present, so a stream carrying
					// two entries with the same key makes Decode throw instead of keeping either
					// one.
					top1Ranklist.Add(key, value);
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
        rankKeys.Clear();
        top1Ranklist.Clear();
	    reqServerID = default(int);
    }
}
}
