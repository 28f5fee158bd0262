/*
 * Holds score sets keyed by long ids, plus a list of int values, encoded as protobuf. The
 * dictionary is written as map entries and the list as one packed field. Decode and Reset both
 * clear the collections, and neither collection is ever replaced.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{

public sealed class ReplayFightBattleResultInfo : IMessage
{
    public System.Collections.Generic.Dictionary<long, ReplayFightBattleScoreInfo> scoreInfos { get; private set; } = new System.Collections.Generic.Dictionary<long, ReplayFightBattleScoreInfo>();
    public System.Collections.Generic.List<int> recordTriggerSkillCDs { get; private set; } = new System.Collections.Generic.List<int>();
    public void Encode(CodedOutputStream writer) {
		foreach (var _kvp in scoreInfos) {
			writer.WriteTag(10);
			writer.WriteMessageStart();
			if (_kvp.Key != default(long)) {
				writer.WriteTag(8);
				writer.WriteInt64(_kvp.Key);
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
		// The packed list is written even when empty, as tag 18 followed by an empty block, and
		// its values carry no tag per item. Decode reads int32 values until ReachedLimit reports
		// the end of the block.
		writer.WriteTag(18);
		writer.WriteMessageStart();
		foreach (var _item in recordTriggerSkillCDs) {
			writer.WriteInt32(_item);
		}
		writer.WriteMessageEnd();
    }

    public void Decode(CodedInputStream reader) {
		scoreInfos.Clear();
		recordTriggerSkillCDs.Clear();
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        switch (tag) {
            default:
                reader.SkipLastField();
                break;
            case 10: {
                if (reader.ReadMessageStart()) {
					long key = default(long);
					ReplayFightBattleScoreInfo value = null;
					uint subTag;
					while ((subTag = reader.ReadTag()) != 0)
					switch (subTag) {
						default:
							reader.SkipLastField();
							break;
						case 8: {
							key = reader.ReadInt64();
							break;
						}
						case 18: {
							value = new ReplayFightBattleScoreInfo();
							if (reader.ReadMessageStart()) {
								value.Decode(reader);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					}
					// Dictionary.Add throws on a duplicate key. An entry record with no sub-fields
					// adds key 0 with a null value.
					scoreInfos.Add(key, value);
					reader.ReadMessageEnd(false);
				}
                break;
            }
            case 18: {
                if (reader.ReadMessageStart()) {
					// Only the length-delimited form of field 2 is handled. A lone unpacked int32
					// for field 2 would arrive as tag 16 and be skipped by the default branch.
					while (!reader.ReachedLimit) {
						int item = reader.ReadInt32();
						recordTriggerSkillCDs.Add(item);
					}
					reader.ReadMessageEnd(false);
				}
                break;
            }
        }
    }

    
    public void Reset() {
        scoreInfos.Clear();
        recordTriggerSkillCDs.Clear();
    }
}
}
