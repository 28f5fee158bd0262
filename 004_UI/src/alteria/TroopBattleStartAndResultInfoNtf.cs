/*
 * A notification carrying a BattleFightData, a delay flag and a long ID as fields 1 to 3. Encode
 * leaves out null, false and zero. Decode resets all three before reading, so missing fields come
 * back as those defaults.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	public sealed class TroopBattleStartAndResultInfoNtf : IMessage
	{
		public BattleFightData fightData { get; set; }
		public bool delay { get; set; }
		public long ID { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (fightData != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (fightData != null)
				{
					fightData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (delay != default)
			{
				writer.WriteTag(16);
				writer.WriteBool(delay);
			}
			if (ID != default)
			{
				// 24 = (3 << 3) | 0, field 3 as a varint.
				writer.WriteTag(24);
				writer.WriteInt64(ID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.fightData = default;
			this.delay = default;
			this.ID = default;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
					// The object is built before ReadMessageStart is checked, so a false result
					// still leaves a non-null, empty fightData.
					this.fightData = new BattleFightData();
					if (reader.ReadMessageStart())
					{
						this.fightData.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
					case 16:
					this.delay = reader.ReadBool();
					continue;
					case 24:
					this.ID = reader.ReadInt64();
					continue;
					default:
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset()
		{
			fightData = default;
			delay = default;
			ID = default;
		}
	}
}
