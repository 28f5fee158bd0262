/*
 * Maps int keys to long scores, stored as protobuf map entries under field 1. Decode clears the
 * map before refilling it, and Reset clears it.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{

public sealed class ReplayFightBattleScoreInfo : IMessage
{
    public System.Collections.Generic.Dictionary<int, long> scoreInfo { get; private set; } = new System.Collections.Generic.Dictionary<int, long>();
    public void Encode(CodedOutputStream writer) {
		// Each pair is one record, with the key under tag 8 and the value under tag 16, each
		// dropped when 0. The pair (0, 0) therefore goes out as an empty record and still decodes
		// back to (0, 0).
		foreach (var _kvp in scoreInfo) {
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if (_kvp.Key != default(int)) {
				writer.WriteTag(8);
				writer.WriteInt32(_kvp.Key);
			}
			if (_kvp.Value != default(long)) {
				writer.WriteTag(16);
				writer.WriteInt64(_kvp.Value);
			}
			writer.WriteMessageEnd();
		}
    }

    public void Decode(CodedInputStream reader) {
		scoreInfo.Clear();
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        switch (tag) {
            default:
                reader.SkipLastField();
                break;
            case 10: {
                if (reader.ReadMessageStart()) {
					int key = default(int);
					long value = default(long);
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
						case 16: {
							value = reader.ReadInt64();
							break;
						}
					}
					// A key that repeats in the stream makes Add throw and ends the decode.
					scoreInfo.Add(key, value);
					reader.ReadMessageEnd(false);
				}
                break;
            }
        }
    }

    
    public void Reset() {
        scoreInfo.Clear();
    }
}
}
