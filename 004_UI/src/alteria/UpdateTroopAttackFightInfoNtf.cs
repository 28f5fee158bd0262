/*
 * Wraps one BattleFightInfo as field 1 (tag 10), encoded only when non-null. On decode, a new
 * object is created each time tag 10 appears, so if the tag repeats only the last one is kept.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	public sealed class UpdateTroopAttackFightInfoNtf : IMessage
	{
		public BattleFightInfo attackFightInfo { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (attackFightInfo != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (attackFightInfo != null)
				{
					attackFightInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.attackFightInfo = default;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
					// The object is created before ReadMessageStart is checked, so a false result
					// still leaves an empty, non-null object.
					this.attackFightInfo = new BattleFightInfo();
					if (reader.ReadMessageStart())
					{
						this.attackFightInfo.Decode(reader);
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
			attackFightInfo = default;
		}
	}
}
