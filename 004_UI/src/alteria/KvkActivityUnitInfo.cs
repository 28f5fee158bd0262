/*
 * Carries an activity's config id, id, start and end times, battle status and battle end time as
 * protobuf varint fields 1 to 5 and 11. Encode writes only non-default values. Decode resets each
 * member to its default before reading, so absent fields come back as those defaults.
 */
using GARBEZO.Google.Protobuf;
namespace alteria{
	public sealed class KvkActivityUnitInfo : GARBEZO.Google.Protobuf.IMessage {
		public int activityCfgId { get; set; } = 0;

		public long activityId { get; set; } = 0;

		public long startTime { get; set; } = 0;

		public long endTime { get; set; } = 0;

		public KvkBattleState status { get; set; } = KvkBattleState.Preview;

		public long battleEndTime { get; set; } = 0;

		public void Encode(CodedOutputStream writer){
			if (activityCfgId != 0) {
				writer.WriteTag(8);
				writer.WriteInt32(activityCfgId);
			}
			if (activityId != 0) {
				writer.WriteTag(16);
				writer.WriteInt64(activityId);
			}
			if (startTime != 0) {
				writer.WriteTag(24);
				writer.WriteInt64(startTime);
			}
			if (endTime != 0) {
				writer.WriteTag(32);
				writer.WriteInt64(endTime);
			}
			// status is written as its integer enum value and skipped when that value is 0; an
			// absent status decodes as KvkBattleState.Preview.
			if ((int) status != 0) {
				writer.WriteTag(40);
				writer.WriteEnum((int) status);
			}
			if (battleEndTime != 0) {
				// Tag 88 is field 11 (11 << 3 = 88) and is matched as 0x58 in Decode; fields 6 to
				// 10 are not handled here and are skipped if present.
				writer.WriteTag(88);
				writer.WriteInt64(battleEndTime);
			}
		}

		public void Decode(CodedInputStream reader){
			activityCfgId = 0;
			activityId = 0;
			startTime = 0;
			endTime = 0;
			status = KvkBattleState.Preview;
			battleEndTime = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 0x08:
					    activityCfgId = reader.ReadInt32();
					    break;
					case 0x10:
					    activityId = reader.ReadInt64();
					    break;
					case 0x18:
					    startTime = reader.ReadInt64();
					    break;
					case 0x20:
					    endTime = reader.ReadInt64();
					    break;
					case 0x28:
					    status = (KvkBattleState) reader.ReadEnum();
					    break;
					case 0x58:
					    battleEndTime = reader.ReadInt64();
					    break;
					default:
					    reader.SkipLastField();
					    break;
				}
			}
		}

		public void Reset(){
			activityCfgId = 0;
			activityId = 0;
			startTime = 0;
			endTime = 0;
			status = KvkBattleState.Preview;
			battleEndTime = 0;
		}

	}
}
