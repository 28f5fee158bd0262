/*
 * Sends a union id and its list of vote hours. The id is field 1 and is omitted when zero, while
 * the hours always go out as a packed block under field 2.
 */
namespace alteria
{
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class UpdateUnitVoteNtf : IMessage
	{
		public long unionID { get; set; }
		public List<int> voteHours { get; private set; } = new List<int>(){};		public void Encode(CodedOutputStream writer)
		{
			if (this.unionID != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.unionID);
			}
	 		writer.WriteTag(18);
	 		writer.WriteMessageStart();
			foreach(var item in voteHours)
			{
				writer.WriteInt32(item);
			}
	 		writer.WriteMessageEnd();
		}
		
		public void Decode(CodedInputStream reader)
		{
			unionID = 0L;
			voteHours.Clear();
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
						unionID = reader.ReadInt64();
						break;
					case 18:
					{
						if (reader.ReadMessageStart())
						{
	    					// Values are read until the packed block's limit. A block holding 19
	    					// and 21 adds those two hours to the list that was cleared at the
	    					// start of Decode.
	    					while (!reader.ReachedLimit)
	    					{
								var item = reader.ReadInt32();
								voteHours.Add(item);
	    					}
							reader.ReadMessageEnd(false);
						}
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
			voteHours.Clear();
		}
	}
}
