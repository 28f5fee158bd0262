/*
 * Transfers a map from int64 keys to int32 kill counts. Each pair is written as its own nested
 * entry under field 1, with the key as entry field 1 and the count as entry field 2.
 */
namespace alteria
{
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class UpdatePlayerDailyKillMonsterRewardNtf : IMessage
	{
		public Dictionary<long, int> killMonsterCounts { get; private set; } = new Dictionary<long, int>();		public void Encode(CodedOutputStream writer)
		{
	        foreach(var kv in killMonsterCounts)
	 		{
	             writer.WriteTag(10);
	             writer.WriteMessageStart();
			 // Zero keys and zero counts are left out of the entry, and Decode's defaults of 0
			 // restore them.
			 if (kv.Key != 0L)
	            {
	                writer.WriteTag(8);
	                writer.WriteInt64(kv.Key);
	            }
			 if (kv.Value != 0)
	            {
	                writer.WriteTag(16);
	                writer.WriteInt32(kv.Value);
	            }
	             writer.WriteMessageEnd();
	 		}
		}
		
		public void Decode(CodedInputStream reader)
		{
			killMonsterCounts.Clear();
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 10:
	   				{
	   					var item = default(KeyValuePair<long, int>);
						if (reader.ReadMessageStart())
						{
							long k = 0L;
                    		int v = 0;
	    					uint tag2;
	    					// Reads the entry's own tags until ReadTag returns 0, so the key and
	    					// value may arrive in either order and unknown entry fields are
	    					// skipped.
	    					while ((tag2 = reader.ReadTag()) != 0)
	    					{
	       	 					switch(tag2)
	        					{
	        						case 8:
	        							k = reader.ReadInt64();
	        							break;
	        						case 16:
	        							v = reader.ReadInt32();
	        							break;
	        						default:
	        							reader.SkipLastField();
	        							break;
	    						}
	    					}
	    					item = new KeyValuePair<long, int>(k, v);
							// Dictionary.Add throws if the key already exists, so two entries with
							// the same key in one message make Decode fail.
							killMonsterCounts.Add(item.Key, item.Value);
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
			killMonsterCounts.Clear();
		}
	}
}
