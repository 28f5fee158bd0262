/*
 * Notifies the battle start time and the vote end time as int64 fields 1 and 2. Each is omitted
 * when zero, Decode zeroes both before reading, and unknown tags are skipped, so a message
 * carrying only one time leaves the other at 0.
 */
namespace alteria
{
	using GARBEZO.Google.Protobuf;
	
	public sealed class UpdateVoteStartEndTimeNtf : IMessage
	{
		public long battleStartUtc { get; set; }
		public long voteEndTime { get; set; }		public void Encode(CodedOutputStream writer)
		{
			if (this.battleStartUtc != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.battleStartUtc);
			}
			if (this.voteEndTime != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(this.voteEndTime);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			battleStartUtc = 0L;
            voteEndTime = 0L;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
						battleStartUtc = reader.ReadInt64();
						break;
					case 16:
						voteEndTime = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			battleStartUtc = 0L;
            voteEndTime = 0L;
		}
	}
}
