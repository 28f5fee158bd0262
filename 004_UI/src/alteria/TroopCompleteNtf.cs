/*
 * A notification with a long ID and two nested messages, TroopInfoData and TroopFinishInfo, as
 * fields 1 to 3. Encode writes ID as a varint and each nested message between WriteMessageStart
 * and WriteMessageEnd, skipping zero or null values. Decode resets all three, then rebuilds each
 * nested object when its tag appears.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	public sealed class TroopCompleteNtf : IMessage
	{
		public long ID { get; set; }
		public TroopInfoData troopInfo { get; set; }
		public TroopFinishInfo troopFinishInfo { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (ID != default)
			{
				writer.WriteTag(8);
				writer.WriteInt64(ID);
			}
			if (troopInfo != null)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (troopInfo != null)
				{
					troopInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (troopFinishInfo != null)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (troopFinishInfo != null)
				{
					troopFinishInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.ID = default;
			this.troopInfo = default;
			this.troopFinishInfo = default;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					this.ID = reader.ReadInt64();
					continue;
					case 18:
					this.troopInfo = new TroopInfoData();
					if (reader.ReadMessageStart())
					{
						this.troopInfo.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
					case 26:
					// The object is created ahead of ReadMessageStart, so a false result leaves an
					// empty TroopFinishInfo rather than null.
					this.troopFinishInfo = new TroopFinishInfo();
					if (reader.ReadMessageStart())
					{
						this.troopFinishInfo.Decode(reader);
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
			ID = default;
			troopInfo = default;
			troopFinishInfo = default;
		}
	}
}
