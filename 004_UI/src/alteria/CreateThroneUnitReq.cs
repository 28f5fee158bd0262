/*
 * Holds the request to create a throne unit: ids, config ids, a nested mailbox and battle start
 * and end times. Encode emits the fields in field-number order and skips any that are zero or
 * null. Decode resets all eight fields and then assigns them by tag, and Reset applies the same
 * reset.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	/// <summary>
	/// The attribute names CreateThroneUnitAck as the response type for this request.
	/// </summary>
	[ResponseType("CreateThroneUnitAck")]
	public sealed class CreateThroneUnitReq : IRequest
	{
		public int typeID { get; set; }
		public long id { get; set; }
		public int expdSeasonCfgID { get; set; }
		public int wonderCfgID { get; set; }
		public EntityUnitMailBox bodyMailbox { get; set; }
		public int unitType { get; set; }
		public long battleStartTime { get; set; }
		public long battleEndTime { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (this.typeID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(this.typeID);
			}
			// Tag 16 is field 2 as a varint, and WriteInt64 keeps ids outside the int range
			// intact.
			if (this.id != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(this.id);
			}
			if (this.expdSeasonCfgID != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(this.expdSeasonCfgID);
			}
			if (this.wonderCfgID != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(this.wonderCfgID);
			}
			if (null != bodyMailbox)
			{
				// Tag 42 is field 5 with the length-delimited wire type, so the mailbox's own
				// encoding sits between the start and end brackets.
				writer.WriteTag(42);
				writer.WriteMessageStart();
				if (null != bodyMailbox)
                {
                    bodyMailbox.Encode(writer);
                }
				writer.WriteMessageEnd();
			}
			if (this.unitType != 0)
			{
				writer.WriteTag(48);
				writer.WriteInt32(this.unitType);
			}
			if (this.battleStartTime != 0L)
			{
				writer.WriteTag(56);
				writer.WriteInt64(this.battleStartTime);
			}
			if (this.battleEndTime != 0L)
			{
				writer.WriteTag(64);
				writer.WriteInt64(this.battleEndTime);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			typeID = 0;
            id = 0L;
            expdSeasonCfgID = 0;
            wonderCfgID = 0;
            bodyMailbox = null;
            unitType = 0;
            battleStartTime = 0L;
            battleEndTime = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
						typeID = reader.ReadInt32();
						break;
					case 16:
						id = reader.ReadInt64();
						break;
					case 24:
						expdSeasonCfgID = reader.ReadInt32();
						break;
					case 32:
						wonderCfgID = reader.ReadInt32();
						break;
					case 42:
						// The mailbox is assigned before ReadMessageStart, so a failed start still
						// leaves it non-null and empty.
						bodyMailbox = new EntityUnitMailBox();
						if (reader.ReadMessageStart())
						{
							bodyMailbox.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					case 48:
						unitType = reader.ReadInt32();
						break;
					case 56:
						battleStartTime = reader.ReadInt64();
						break;
					case 64:
						battleEndTime = reader.ReadInt64();
						break;
					default:
						// Unknown tags are skipped rather than failing, so fields this class lacks
						// are dropped.
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			typeID = 0;
            id = 0L;
            expdSeasonCfgID = 0;
            wonderCfgID = 0;
            bodyMailbox = null;
            unitType = 0;
            battleStartTime = 0L;
            battleEndTime = 0L;
		}
	}
}
