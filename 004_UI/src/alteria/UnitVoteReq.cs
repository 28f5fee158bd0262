/*
 * Sends a unit vote made of a nested mailbox, a unit type, a union id, a list of vote hours and a
 * type id. Encode writes the scalar and nested fields only when they are set, but always writes
 * the vote-hour list as one packed block. Decode clears that list in place before appending to it.
 */
namespace alteria
{
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	[ResponseType("UnitVoteAck")]
	public sealed class UnitVoteReq : IRequest
	{
		public EntityUnitMailBox mailbox { get; set; }
		public int unitType { get; set; }
		public long unionID { get; set; }
		/// <summary>
		/// The private setter keeps one list instance for the object's lifetime, so Decode and
		/// Reset empty it rather than replace it.
		/// </summary>
		public List<int> voteHours { get; private set; } = new List<int>(){};
		public int typeId { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (null != mailbox)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (null != mailbox)
                {
                    mailbox.Encode(writer);
                }
				writer.WriteMessageEnd();
			}
			if (this.unitType != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.unitType);
			}
			if (this.unionID != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(this.unionID);
			}
	 		// This is written unconditionally, so an empty list still produces tag 34 followed by
	 		// an empty bracket.
	 		writer.WriteTag(34);
	 		writer.WriteMessageStart();
			foreach(var item in voteHours)
			{
				writer.WriteInt32(item);
			}
	 		writer.WriteMessageEnd();
			if (this.typeId != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt32(this.typeId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			mailbox = null;
            unitType = 0;
            unionID = 0L;
			voteHours.Clear();
            typeId = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 10:
						mailbox = new EntityUnitMailBox();
						if (reader.ReadMessageStart())
						{
							mailbox.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					case 16:
						unitType = reader.ReadInt32();
						break;
					case 24:
						unionID = reader.ReadInt64();
						break;
					case 34:
					{
						if (reader.ReadMessageStart())
						{
	    					// Reads int32 values until the bracket's limit. For example, a block
	    					// holding 18, 20 and 22 appends those three hours in that order.
	    					while (!reader.ReachedLimit)
	    					{
								var item = reader.ReadInt32();
								voteHours.Add(item);
	    					}
							reader.ReadMessageEnd(false);
						}
					}
						break;
					case 40:
						typeId = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			mailbox = null;
            unitType = 0;
            unionID = 0L;
			voteHours.Clear();
            typeId = 0;
		}
	}
}
