/*
 * Replies to an escort reward claim with an error code, the activity id, a map of transport info
 * keyed by int, and the troop info. Each map entry is written as a nested message with the key in
 * field 1 and the value in field 2, which is how protobuf map fields are laid out. Decode rebuilds
 * the map and the troop object from those nested blocks.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class GetEscortRewardAck : IResponse, IMessage
	{
		// 输出参数
		public int errCode{ get; set; }
		public long activityId{ get; set; }
		public Dictionary<int/*点*/, ActivityTransportInfo> transportInfos{ get; private set; } = new Dictionary<int/*点*/, ActivityTransportInfo>();
		public ServerActivityTransportPlayerTroopInfo troopInfos{ get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if( errCode != 0 )
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if( activityId != 0 )
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			// Each entry gets its own tag-18 block, so an empty map writes nothing at all.
			foreach( KeyValuePair<int, ActivityTransportInfo> dic in transportInfos )
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if( dic.Key != 0 )
				{
					writer.WriteTag(8);
					writer.WriteInt32(dic.Key);
				}
				// When the value is null, field 2 is left out, and Decode then stores null for
				// that key.
				if( dic.Value != null )
				{
					writer.WriteTag(18);
					writer.WriteMessageStart();
					if( dic.Value != null )
					{
						dic.Value.Encode(writer);
					}
					writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}
			if( troopInfos != null )
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if( troopInfos != null )
				{
					troopInfos.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			activityId = 0;
			transportInfos.Clear();
			troopInfos = null;
			uint tag;
			while( (tag = reader.ReadTag()) != 0 )
			{
				switch( tag )
				{
					case 8032:
						errCode = reader.ReadInt32();
						break;
					case 8:
						activityId = reader.ReadInt64();
						break;
					case 18:
						if( reader.ReadMessageStart() )
						{
							int key_2 = 0;
							ActivityTransportInfo value_2 = null;
							// Reads the entry's fields until ReadTag returns 0, which ends the
							// entry. A missing key stays 0.
							while( (tag = reader.ReadTag()) != 0 )
							{
								switch( tag )
								{
									case 8:
										key_2 = reader.ReadInt32();
										break;
									case 18:
										value_2 = new ActivityTransportInfo();
										if( reader.ReadMessageStart() )
										{
											value_2.Decode(reader);
											reader.ReadMessageEnd(false);
										}
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							// Dictionary.Add throws on a duplicate key, so two entries with the
							// same key, for example two with key 0 when the key is omitted, stop
							// decoding.
							transportInfos.Add(key_2, value_2);
							reader.ReadMessageEnd(false);
						}
						break;
					case 26:
						// troopInfos is non-null whenever tag 26 appears, even if the nested block
						// is not entered.
						troopInfos = new ServerActivityTransportPlayerTroopInfo();
						if( reader.ReadMessageStart() )
						{
							troopInfos.Decode(reader);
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
			activityId = 0;
			transportInfos.Clear();
			troopInfos = null;
		}
	}
}
