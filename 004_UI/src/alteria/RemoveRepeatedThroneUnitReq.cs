/*
 * Requests removal of repeated throne units and sends only a reserve unit id, as field 1.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	/// <summary>
	/// The attribute ties this request to RemoveRepeatedThroneUnitAck by type name.
	/// </summary>
	[ResponseType("RemoveRepeatedThroneUnitAck")]
	public sealed class RemoveRepeatedThroneUnitReq : IRequest
	{
		public long reserveUnitID { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (this.reserveUnitID != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.reserveUnitID);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			// Zero is both the decoded default and the value Encode leaves off the wire.
			reserveUnitID = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
						reserveUnitID = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			reserveUnitID = 0L;
		}
	}
}
