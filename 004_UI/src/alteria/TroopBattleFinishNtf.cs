/*
 * Wraps one BattleFightData as field 1 (tag 10). It is written only when non-null and decoded into
 * a new object, which stays empty if ReadMessageStart returns false. Unknown tags are skipped.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	public sealed class TroopBattleFinishNtf : IMessage
	{
		public BattleFightData fightData { get; set; }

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
		}

		public void Decode(CodedInputStream reader)
		{
			// The field is reset first, so a message without it decodes to null.
			this.fightData = default;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
					this.fightData = new BattleFightData();
					if (reader.ReadMessageStart())
					{
						this.fightData.Decode(reader);
						reader.ReadMessageEnd(false);
					}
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
		}
	}
}
