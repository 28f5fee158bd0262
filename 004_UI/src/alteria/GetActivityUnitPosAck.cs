/*
 * Carries the reply to an activity unit position lookup: an error code, the activity id and config
 * id, and a nested position vector. Encode writes the error code first, then fields 1 to 3, and
 * omits zeros and a null position. Decode resets every field and accepts the tags in any order.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	public sealed class GetActivityUnitPosAck : IResponse
	{
		public int errCode { get; set; }
		public long activityId { get; set; }
		public int activityCfgId { get; set; }
		public Vec3 pos { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (this.errCode != 0)
			{
				// 8032 is the tag for field 1004 as a varint, so it stays clear of the low field
				// numbers used below.
				writer.WriteTag(8032);
				writer.WriteInt32(this.errCode);
			}
			if (this.activityId != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (this.activityCfgId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.activityCfgId);
			}
			if (null != pos)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (null != pos)
                {
                    pos.Encode(writer);
                }
				writer.WriteMessageEnd();
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
            activityId = 0L;
            activityCfgId = 0;
            pos = null;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8032:
						errCode = reader.ReadInt32();
						break;
					case 8:
						activityId = reader.ReadInt64();
						break;
					case 16:
						activityCfgId = reader.ReadInt32();
						break;
					case 26:
						// The position is allocated before the start bracket is read, so pos is
						// non-null after this tag even if its body is not read.
						pos = new Vec3();
						if (reader.ReadMessageStart())
						{
							pos.Decode(reader);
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
			errCode = 0;
            activityId = 0L;
            activityCfgId = 0;
            pos = null;
		}
	}
}
