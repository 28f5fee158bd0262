/*
 * Wraps a single UnitFightSummary as field 1 (tag 10), written only when non-null. Decode resets
 * it to null, creates it whenever tag 10 appears and skips any other tag.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	public sealed class TroopBattleStartNtf : IMessage
	{
		public UnitFightSummary target { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (target != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (target != null)
				{
					target.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.target = default;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
					// If ReadMessageStart returns false, the new summary stays empty but non-null.
					this.target = new UnitFightSummary();
					if (reader.ReadMessageStart())
					{
						this.target.Decode(reader);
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
			target = default;
		}
	}
}
