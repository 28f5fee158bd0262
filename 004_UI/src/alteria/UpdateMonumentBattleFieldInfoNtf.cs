/*
 * Sends a union id as field 1 together with its nested battlefield info as field 2. Encode skips a
 * zero id and a null info, Decode resets both first, and Reset leaves the same defaults.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	public sealed class UpdateMonumentBattleFieldInfoNtf : IMessage
	{
		public long unionID { get; set; }
		public ExpdBattleFieldInfo battleFieldInfo { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (this.unionID != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.unionID);
			}
			if (null != battleFieldInfo)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (null != battleFieldInfo)
                {
                    battleFieldInfo.Encode(writer);
                }
				writer.WriteMessageEnd();
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			unionID = 0L;
            battleFieldInfo = null;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
						unionID = reader.ReadInt64();
						break;
					case 18:
						// A new battlefield info object is assigned before the start bracket is
						// checked, so it is non-null after tag 18 even when its body is not
						// decoded.
						battleFieldInfo = new ExpdBattleFieldInfo();
						if (reader.ReadMessageStart())
						{
							battleFieldInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			unionID = 0L;
            battleFieldInfo = null;
		}
	}
}
